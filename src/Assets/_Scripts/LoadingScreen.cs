using UnityEngine;
	
	// El proposito de este script es el de hacer de lanzador para la carga del nivel asincrona.
	// Generalmente querremos hacerselo encargar a el DataManager aunque lo usaremos aqui solo temporalmente.
	[AddComponentMenu("- Enigma -/System/LoadingScreen ( Lanzador de carga de los niveles asincrona ) ")]
	public class LoadingScreen : MonoBehaviour {
		
		DataManager dManager;
		int framescount;
		void Awake(){

		}

		void Start () {
			GameObject go = GameObject.Find("DataManager");
			if( go )
			{
				this.dManager = go.GetComponent<DataManager>();
				this.dManager.GetPad().SetUIMode();
			}
		}
		void Update()
		{
			// Loading starts on the second Update so the loading screen can render one frame
			// first. The counter keeps rising afterwards, so the coroutine starts only once.
			if ( this.framescount == 1 && this.dManager )
				this.StartCoroutine( this.dManager.Loading_Screen_Load() );
			this.framescount ++;
		}
	}
