/*
 * Moves the camera according to the game state. In the menu it glides to a fixed position, and
 * while playing it follows half of the player's x within ±65. While paused it holds still. During
 * play the player is looked up by tag until found, and the camera does not move on the frames it
 * spends searching.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{

		private		GameObject		player;
	
		private		GameController	gameController;
	
		/// <summary>
		/// Fixed camera position used on the menu screen.
		/// </summary>
		private		Vector3			menuPosition = new Vector3(-65.0f,240.0f,105);
	
		private		Vector3			targetPosition = Vector3.zero;
	
		public		float			cameraSpeed = 40.0f;
	
		public		float			minXPos = -65.0f;
	
		public		float			maxXPos = 65.0f;
	
		void Start()
		{
				gameController = (GameController) FindObjectOfType(typeof(GameController));
		}
	
		void Update()
		{
				switch (gameController.gameState)
				{
				
						case GameController.GameState.Menu:
						UpdateMenu();
						break;
				
						case GameController.GameState.Paused:
			
						break;
				
						case GameController.GameState.Playing:
						UpdateGamePlaying();
						break;
				}
		}
	
		void UpdateMenu()
		{
				targetPosition = menuPosition;
				
				MoveToTargetPosition();
		}
	
		void UpdateGamePlaying()
		{

				if (player == null)
				{
						player = GameObject.FindGameObjectWithTag("Player");
				}
				else
				{
						// Determine where the target position should be based on game state.
						targetPosition = new Vector3( player.transform.position.x * 0.5f, transform.position.y, transform.position.z);
				
						if (targetPosition.x > maxXPos)
							targetPosition.x = maxXPos;
						if (targetPosition.x < minXPos)
							targetPosition.x = minXPos;
	
						// Move camera towards target position.
						MoveToTargetPosition();
				}
		
		}
	
		/// <summary>
		/// Lerp uses cameraSpeed * deltaTime as its fraction. At 40 and 60 fps that is about 0.67
		/// per frame, and Lerp clamps fractions above 1, so slower frames jump straight to the
		/// target. Within 0.1 units the camera snaps so it settles exactly on the target.
		/// </summary>
		void MoveToTargetPosition()
		{
				// Interpolate the position if needed.
				if (Vector3.Distance(transform.position, targetPosition) > 0.1f)
					transform.position = Vector3.Lerp(transform.position, targetPosition, cameraSpeed * Time.deltaTime);
				else
					transform.position = targetPosition;
		}
}
