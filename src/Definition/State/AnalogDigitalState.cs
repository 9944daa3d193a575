/*
 * Tracks, for each analog input and digital direction, whether it is on, when it last changed and
 * whether it was used; the constructor builds all three tables and clears them.
 */
using UnityEngine;

public class AnalogDigitalState{
	
	public bool[][] adStates = new bool[(int)AnalogType.SizeInGame][]; //[(int)AnalogType.Trigger] [(int)AnalogDigitalType.Right] が右への入力だったらtrue
	public float[][] adTimes = new float[(int)AnalogType.SizeInGame][]; //同上、状態変化時刻Time.timeが記録される
	public bool[][] adUsed = new bool[(int)AnalogType.SizeInGame][]; //状態が使われたかどうか
	
	public AnalogDigitalState(){
		// All three tables get the same shape, so one index pair reads matching entries in each.
		for(int k=0;k<(int)AnalogType.SizeInGame;k++){
			adStates[k] = new bool[(int)AnalogDigitalType.SizeInGame];
			adTimes[k] = new float[(int)AnalogDigitalType.SizeInGame];
			adUsed[k] = new bool[(int)AnalogDigitalType.SizeInGame];
			for(int i=0;i<(int)AnalogDigitalType.SizeInGame;i++){
				adStates[k][i] = false;
				adTimes[k][i] = 0.0f;
				adUsed[k][i] = false;
			}
		}
	}
}
