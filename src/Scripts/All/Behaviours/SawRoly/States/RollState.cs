using UnityEngine;

namespace Behaviours.SawRolyStates
{
    public class RollState : FSMState<SawRoly>
    {
		private int nLaps;
		
		//Diferencias entre posiciones a la hora de aplicar la traslación en cada frame
        private Vector3 	initPosition;					//Posición en la que comienza el actual movimiento
        private Vector3 	targetPosition;					//Posición a la que se dirige el actual movimiento
		private int 		targetNode;						//El nodo en el que se encuentra
		private int 		prevTargetNode;					//Utilizamos esta variable para saber desde qué lado se ha puesto sobre este el personaje
		
		private float		dt;
		
        public RollState()
        {

        }

        public void Enter(SawRoly entity)
        {
			//iniciamos número de vueltas a ninguna
			this.nLaps = 0;

			//Porcentaje de distancia recorrida
			this.dt = 0;

			//La posición inicial será donde se encuentra antes de iniciar el estado
			this.initPosition = entity.transform.position;
            
            //Preguntar si el objetivo es el nodo [0], en cuyo caso el siguiente será el nodo número 1
            if ((int)this.initPosition.x==(int)entity.GetComponent<iTweenPath>().nodes[0].x)
            {
				this.dt = 0;
                this.targetNode = 1;
                this.prevTargetNode = 0;
            }
            // En caso contrario se alcanzará el nodo "nodeCount-2"
            else
            {
				this.dt = 0;
                this.targetNode = entity.GetComponent<iTweenPath>().nodeCount -2;
                this.prevTargetNode = entity.GetComponent<iTweenPath>().nodeCount -1;
            }

            //La posición objetivo es el nodo designado anteriormente
            this.targetPosition = entity.GetComponent<iTweenPath>().nodes[this.targetNode];

			//Ponemos la animación dependiendo del lado del nodo donde estemos
			if (entity.transform.position.x > this.targetPosition.x)
			{
				entity.animationCatalog["RollingI"].speed = entity.velocity/40;
				entity.animationCatalog.CrossFade("RollingI");
			}
			else
			{
				entity.animationCatalog["RollingD"].speed = entity.velocity/40;
				entity.animationCatalog.CrossFade("RollingD");
            }
        }
		
		public void Execute (SawRoly entity)
		{
			if ((int)entity.transform.position.x==(int)this.targetPosition.x && ((int)entity.transform.position.y==(int)this.targetPosition.y))            
            {
				//Si el nodo actual es el 0 o el nodeCount-1 es que ha dado una vuelta
				if ((this.targetNode == 0)||(this.targetNode ==entity.GetComponent<iTweenPath>().nodeCount-1))
                {
					//Si el número de vueltas alcanza las vueltas necesarias especificadas en la variable "cyclesRolling", se cambia a estado RollToRest
					if (this.nLaps >= entity.cyclesRolling - 1)
                    {
                        //Hacer que descanse
                        entity.ChangeState(SawRoly.State.RollToRest);
                    }
					else
					{
						//El número de vueltas suma 1 tras una vuelta
						this.nLaps++;

						//Calculamos los puntos de inicio y destino
						if (this.targetNode == 0)
						{
							this.dt = 0;
							this.targetNode ++;
							this.initPosition = entity.transform.position;
							this.prevTargetNode = 0;
						}
			            else
						{
                            this.dt = 0;
                            this.targetNode --;
							this.initPosition = entity.transform.position;
							this.prevTargetNode = this.targetNode+1;
						}

						//Calculamos la posición a la que va
						this.targetPosition = entity.GetComponent<iTweenPath>().nodes[this.targetNode];

						//Ponemos la animación dependiendo del lado del nodo donde estemos
						if (entity.transform.position.x > this.targetPosition.x)
						{
							entity.animationCatalog["RollingI"].speed = entity.velocity/40;
							entity.animationCatalog.CrossFade("RollingI");
						}
						else
						{
							entity.animationCatalog["RollingD"].speed = entity.velocity/40;
							entity.animationCatalog.CrossFade("RollingD");
						}
					}
                }
            
                //Si estamos en un nodo intermedio que no es el 0 o el nodeCount-1
                else 
                {
					//Ponemos como nuevo nodo de destino aquel al que nos estamos dirigiendo, esto es comprobado con la variable prevTargetNode
                    if (this.prevTargetNode < this.targetNode)
                    {
                        this.targetNode ++;
                        this.prevTargetNode ++;
						this.initPosition = entity.transform.position;
						this.targetPosition = entity.GetComponent<iTweenPath>().nodes[this.targetNode];
						this.dt = 0;
                    }
                    else
                    {
						targetNode --;
						this.prevTargetNode --;
						this.initPosition = entity.transform.position;
						this.targetPosition = entity.GetComponent<iTweenPath>().nodes[this.targetNode];
						this.dt = 0;
                    }
                }
            }
            else
            {    
                //Acción de mover el objeto
				//Realizamos el movimiento utilizando la función Lerp
				entity.transform.position = Vector3.Lerp( initPosition, targetPosition, dt);
				
				//Suma al par3ametro dt
				dt += entity.velocity*2*Time.deltaTime/Vector3.Distance (initPosition, targetPosition);

            }
           
		}
		
        public void Exit (SawRoly entity)
        {
			
        }
		
		public void OnEvent(SawRoly entity, ESpidyEvent e, object param)
		{
		}
    }
}
