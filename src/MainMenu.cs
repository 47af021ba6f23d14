/*
 * Shows the title screen over a dark tint and pauses the game until any key is pressed. Start
 * destroys the menu at once when GameController.DontShowMenuOnStart is set. Otherwise it schedules
 * DoStart, half a second later when SceneTransition is in its HOLD state. DoStart sets
 * Time.timeScale to 0 and creates the tint. Update resumes time on any key, sets the flag so that
 * later scene starts skip the menu, and destroys this object.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public Font Font;
	private Color tintColor = Color.black;
	private float tintStartAlpha = 0.8f;
	private float tintMaxAlpha = 0f;
	private Texture2D tintTexture;

	GUIStyle gameTitleLabelStyle;
	GUIStyle descriptionLabelStyle;

	/// <summary>
	/// Clearing the styles makes OnGUI rebuild them with font sizes for the new resolution on its
	/// next pass.
	/// </summary>
	internal void OnScreenResolutionChanged() {
		gameTitleLabelStyle = null;
		descriptionLabelStyle = null;
	}

	GUIStyle MakeGameTitleLabelStyle() {
		var padding = (int) GuiCoords.ToScreen(4);
		var style = new GUIStyle(GUI.skin.label) {
			font = Font,
			fontSize = GuiCoords.FontSizeToScreen(130),
			padding = new RectOffset(padding, padding, padding, padding),
			margin = new RectOffset(padding, padding, padding, padding)
		};
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = Color.white;
		return style;
	}

	GUIStyle MakeDescriptionLabelStyle() {
		var padding = (int) GuiCoords.ToScreen(4);
		var style = new GUIStyle(GUI.skin.label) {
			font = Font,
			fontSize = GuiCoords.FontSizeToScreen(40),
			padding = new RectOffset(padding, padding, padding, padding),
			margin = new RectOffset(padding, padding, padding, padding)
		};
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = Color.white;
		return style;
	}

	public void OnGUI() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tintTexture);

		if (gameTitleLabelStyle == null) {
			gameTitleLabelStyle = MakeGameTitleLabelStyle();
		}
		if (descriptionLabelStyle == null) {
			descriptionLabelStyle = MakeDescriptionLabelStyle();
		}


		Rect rect = GuiCoords.ToScreen(new Rect(0,0,1000,700));
		rect.x = Screen.width / 2 - rect.width / 2;
		// Starts the text block a sixth of the way down the screen.
		rect.y = Screen.height / 6;
		GUILayout.BeginArea(rect);
		GUILayout.BeginVertical();
		{
			GUILayout.Label("PORTAL HOTEL", gameTitleLabelStyle);
			// Labels holding one space act as vertical spacers in the layout.
			GUILayout.Label(" ", descriptionLabelStyle);
			GUILayout.Label("Use your mouse and WASD/arrow keys", descriptionLabelStyle);
			GUILayout.Label("Headphones are recommended", descriptionLabelStyle);
			GUILayout.Label(" ", descriptionLabelStyle);
			GUILayout.Label("A game by Jordan Avery, for LD37 jam", descriptionLabelStyle);
			GUILayout.Label("Music by Sample Artist", descriptionLabelStyle);
			GUILayout.Label(" ", descriptionLabelStyle);
			GUILayout.Label("Example Games, games.example 2016", descriptionLabelStyle);
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();

		
	}
		

	/// <summary>
	/// A single pixel of black at alpha 0.8, which OnGUI stretches over the whole screen.
	/// </summary>
	void InitializeTint() {
		tintTexture = new Texture2D(1, 1);
		tintColor.a = tintStartAlpha;
		tintTexture.SetPixel(0, 0, tintColor);
		tintTexture.Apply();
	}

	/// <summary>
	/// Update is still called while Time.timeScale is 0, so this catches the key press that ends
	/// the pause.
	/// </summary>
	public void Update() {
		if (Input.anyKeyDown) {
			Time.timeScale = 1f;
			GameController.DontShowMenuOnStart = true;
			Destroy(gameObject);
		}
	}

	public void Start() {
		if (GameController.DontShowMenuOnStart) {
			Destroy(gameObject);
			return;
		} else {
			// Time is not yet paused here, so the scaled delay passes normally before DoStart
			// pauses it.
			Invoke("DoStart", SceneTransition.Instance.state == SceneTransition.FLASHSTATE.HOLD ? 0.5f : 0f);
		}
	}

	void DoStart() {
		Time.timeScale = 0f;
		InitializeTint();
	}
}
