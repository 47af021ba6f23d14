/*
 * Draws the in-game heads-up bar and a temporary centred message with Unity's immediate-mode GUI,
 * and plays a sound when the last enemy is gone. Start polls PortalTrigger.HaveEnemiesLeft every
 * 0.2 seconds through CheckEnemies, which stores the result in haveEnemiesLeft. OnGUI reads that
 * flag to choose between the "KILL" and "EXIT THE ROOM" labels. ShowMessage sets the text and
 * schedules HideMessage three seconds later, and OnGUI draws the text while it is non-null. The
 * label styles are built lazily inside OnGUI, since GUI.skin may only be used there.
 */
using UnityEngine;

public class Hud : MonoBehaviour {
	public Font Font;
	public AudioClip KilledAllSound;

	GUIStyle hudLabelStyle;
	GUIStyle exitLabelStyle;
	GUIStyle killLabelStyle;
	GUIStyle messageLabelStyle;
	/// <summary>
	/// Null means no message is shown. An earlier pending HideMessage is not cancelled, so a
	/// message shown shortly after another can be cleared before its own three seconds pass.
	/// </summary>
	string message;

	bool haveEnemiesLeft = true;
	/// <summary>
	/// Set on the first poll so that a room already empty at start does not count as the
	/// true-to-false change and play KilledAllSound.
	/// </summary>
	bool firstEnemyCheck = true;

	public void Start() {
		InvokeRepeating("CheckEnemies", 0f, 0.2f);
	}

	public void ShowMessage(string message) {
		this.message = message;
		Invoke("HideMessage", 3f);
	}

	void HideMessage() {
		this.message = null;
	}

	/// <summary>
	/// The sound plays only on a change from enemies to none: polls of true, true, false play it
	/// once, and later false polls do not replay it.
	/// </summary>
	public void CheckEnemies() {
		var hadEnemies = haveEnemiesLeft;
		haveEnemiesLeft = PortalTrigger.HaveEnemiesLeft();
		if (!firstEnemyCheck) {
			if (!haveEnemiesLeft && hadEnemies) {
				AudioHelper.PlayClip(KilledAllSound);
			}
		}
		firstEnemyCheck = false;
	}
		

	/// <summary>
	/// Fills the pixels bottom row first, as SetPixels expects, widening by left+right and
	/// heightening by top+bottom. For example, 10x10 with a border of 1 on all sides gives 12x12 =
	/// 144 pixels: indices 0-11 and 132 onward are border rows, and columns i%12 of 0 or 11 are
	/// border. With the empty RectOffset used here, every pixel gets textureColor.
	/// </summary>
	public static Texture2D MakeBackgroundTexture(int width, int height, Color textureColor, RectOffset border, Color bordercolor) {
		int oldWidth = width;
		width += border.left;
		width += border.right;
		Color[] pixels = new Color[width * (height + border.top + border.bottom)];
		for(var i = 0; i < pixels.Length; i++) {
			if (i < border.bottom*width) {
				pixels[i] = bordercolor;
			} else if (i >= border.bottom*width + height*width) {
				pixels[i] = bordercolor;
			} else if (i%width < border.left) {
				pixels[i] = bordercolor;
			} else if (i%width >= border.left + oldWidth) {
				pixels[i] = bordercolor;
			} else {
				pixels[i] = textureColor;
			}
		}

		Texture2D backgroundTexture = new Texture2D(width, height + border.top + border.bottom);
		backgroundTexture.SetPixels(pixels);
		backgroundTexture.Apply();
		return backgroundTexture;
	}

	/// <summary>
	/// Reads the low 24 bits as 0xRRGGBB and ignores any higher bits, with alpha always 1; 0xffffff
	/// gives (1, 1, 1, 1).
	/// </summary>
	public static Color ToColor(int HexVal) {
		byte R = (byte)((HexVal >> 16) & 0xFF);
		byte G = (byte)((HexVal >> 8) & 0xFF);
		byte B = (byte)((HexVal) & 0xFF);

		return new Color(R / 255.0f, G / 255.0f, B / 255.0f, 1f);
	}

	GUIStyle MakeHudLabelStyle() {
		var padding = (int) GuiCoords.ToScreen(4);
		var style = new GUIStyle(GUI.skin.label) {
			font = Font,
			fontSize = GuiCoords.FontSizeToScreen(20),
			padding = new RectOffset(padding, padding, padding, padding),
			margin = new RectOffset(padding, padding, padding, padding)
		};
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = ToColor(0xffffff);
		// A 10x10 texture with no border, filled with black at alpha 0.2, gives the label a faint
		// dark backing.
		style.normal.background = MakeBackgroundTexture(10, 10, new Color(0f, 0f, 0f, 0.2f), new RectOffset(), Color.black); 
		return style;
	}

	/// <summary>
	/// Unlike the other styles, this one has no background texture, so only the text is drawn.
	/// </summary>
	GUIStyle MakeMessageLabelStyle() {
		var padding = (int) GuiCoords.ToScreen(4);
		var style = new GUIStyle(GUI.skin.label) {
			font = Font,
			fontSize = GuiCoords.FontSizeToScreen(30),
			padding = new RectOffset(padding, padding, padding, padding),
			margin = new RectOffset(padding, padding, padding, padding)
		};
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = ToColor(0xffffff);
		return style;
	}

	GUIStyle MakeExitLabelStyle() {
		var padding = (int) GuiCoords.ToScreen(4);
		var style = new GUIStyle(GUI.skin.label) {
			font = Font,
			fontSize = GuiCoords.FontSizeToScreen(20),
			padding = new RectOffset(padding, padding, padding, padding),
			margin = new RectOffset(padding, padding, padding, padding),
		};
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = ToColor(0xffffff);
		style.normal.background = MakeBackgroundTexture(10, 10, new Color(0.2f, 0f, 0.1f, 0.05f), new RectOffset(), Color.black); 
		return style;
	}

	GUIStyle MakeKillLabelStyle() {
		var padding = (int) GuiCoords.ToScreen(4);
		var style = new GUIStyle(GUI.skin.label) {
			font = Font,
			fontSize = GuiCoords.FontSizeToScreen(20),
			padding = new RectOffset(padding, padding, padding, padding),
			margin = new RectOffset(padding, padding, padding, padding)
		};
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = ToColor(0xffffff);
		style.normal.background = MakeBackgroundTexture(10, 10, new Color(0.5f, 0f, 0.1f, 0.2f), new RectOffset(), Color.black); 
		return style;
	}

	/// <summary>
	/// The styles are cached in fields so that the repeated OnGUI calls do not rebuild them or
	/// their textures; nothing here resets them.
	/// </summary>
	public void OnGUI() {

		if (hudLabelStyle == null) {
			hudLabelStyle = MakeHudLabelStyle();
		}
		if (exitLabelStyle == null) {
			exitLabelStyle = MakeExitLabelStyle();
		}
		if (killLabelStyle == null) {
			killLabelStyle = MakeKillLabelStyle();
		}

		Rect rect = GuiCoords.ToScreen(new Rect(0,0,1000,700));
		// Centres horizontally: the left edge is half the screen width minus half the rect width.
		rect.x = Screen.width / 2 - rect.width / 2;
		GUILayout.BeginArea(rect);
		GUILayout.BeginHorizontal();
		{
			var levelData = GameController.LevelData;
			// The "000" format pads to three digits, so a health of 7 shows as "007".
			GUILayout.Label("Health: " + levelData.PlayerHealth.ToString("000"), hudLabelStyle);
			if (haveEnemiesLeft) {
				GUILayout.Label("KILL", killLabelStyle);
			} else {
				GUILayout.Label("EXIT THE ROOM", exitLabelStyle);
			}
			// LevelIndex counts from zero, so index 0 of 12 levels shows "Room: 01 / 12".
			GUILayout.Label("Room: " + string.Format("{0} / {1}", (levelData.LevelIndex + 1).ToString("00"), LevelData.LevelCount.ToString("00")), hudLabelStyle);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		if (message != null) {
			if (messageLabelStyle == null) {
				messageLabelStyle = MakeMessageLabelStyle();
			}
			rect = GuiCoords.ToScreen(new Rect(0,0,1000,700));
			rect.x = Screen.width / 2 - rect.width / 2;
			// Puts the top of the message at two thirds of the screen height, e.g. 1080 - 360 =
			// 720.
			rect.y = Screen.height - (Screen.height / 3);
			GUILayout.BeginArea(rect);
			GUILayout.BeginVertical();
			GUILayout.Label(message, messageLabelStyle);
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
