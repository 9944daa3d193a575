/*
 * Empty state for NPCName: entering, ticking, leaving and events all do nothing, so an NPCName in
 * this state stays as it is.
 */
using UnityEngine;

namespace Behaviours.NPCNameStates
{
    public class State01State : FSMState<NPCName>
    {
        public State01State()
        {

        }

        public void Enter(NPCName entity)
        {
        }

        public void Execute(NPCName entity)
        {
        }

        public void Exit(NPCName entity)
        {
        }

        public void OnEvent(NPCName entity, ESpidyEvent e, object param)
        {
        }
    }
}
