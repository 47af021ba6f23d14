/*
 * A level exit that works only once no enemies remain. Every 0.2 seconds it shows its renderer
 * only when HaveEnemiesLeft is false. When the player enters, it either calls
 * GameController.NextLevel or shows a kill-everyone message for two seconds through OnGUI.
 */
using System.Linq;
using UnityEngine;

public class PortalTrigger : MonoBehaviour {
	bool showKillAllMessage;
	public Font Font;
	GUIStyle messageStyle;
	Renderer renderer;

	public void Start() {
		this.renderer = GetComponent<Renderer>();
		InvokeRepeating("CheckEnemies", 0f, 0.2f);
	}

	public void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			if (HaveEnemiesLeft()) {
				showKillAllMessage = true;
				Invoke("HideKillAllMessage", 2f);
			} else {
				GameController.NextLevel();
			}
		}
	}

	void CheckEnemies() {
		renderer.enabled = !HaveEnemiesLeft();
	}

	/// <summary>
	/// Returns false when LevelData.Enemies is null or empty, even if tagged objects exist.
	/// Otherwise it returns true if any Enemy-tagged object still has its collider enabled, so an
	/// enemy counts as gone once its collider is off.
	/// </summary>
	public static bool HaveEnemiesLeft() {
		return GameController.LevelData.Enemies != null
				&& GameController.LevelData.Enemies.Length > 0
				&& GameObject.FindGameObjectsWithTag("Enemy").Any(x => x.GetComponent<Collider>().enabled);
	}

	void HideKillAllMessage() {
		showKillAllMessage = false;
	}

	public void OnGUI() {
		if (showKillAllMessage) {
			if (this.messageStyle == null) {
				this.messageStyle = new GUIStyle {
					fontSize = GuiCoords.FontSizeToScreen(45),
					font = Font
				};
				messageStyle.normal.textColor = Color.white;
				messageStyle.alignment = TextAnchor.MiddleCenter;
			}
			GUI.Label(new Rect(0,0, Screen.width, Screen.height), "YOU HAVE TO KILL EVERYBODY FIRST", messageStyle);
		}
	}

	
}
