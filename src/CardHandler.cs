using UnityEngine;

public class CardHandler : MonoBehaviour {
	public void OnMouseDown() {
        if (LevelManager.instance.gameStatus != GameState.WaitingInput)
        {
            return;
        }
        //Hand the name to level manager which card we clicked
        LevelManager.instance.RegisterCardClick(gameObject.name);
	}
}
