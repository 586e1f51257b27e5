/*
 * Stand-in for the ex2D sprite plug-in: atlases, sprites, sprite fonts, bordered sprites and sprite
 * animations keep the state the scripts set and read; nothing is drawn.
 */
using UnityEngine;

public class exAtlas : UnityEngine.Object {
	public string[] names = new string[0];	// element names, set by the player

	public int GetIndexByName(string name) {
		int index = System.Array.IndexOf(names, name);
		if(index < 0) Debug.LogError("exAtlas " + this.name + ": no element named " + name);
		return index;
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class exSprite : MonoBehaviour {
	public Color color = Color.white;
	public exAtlas atlas;
	public float width, height;
	public int index;

	// resize would take the element's size from the atlas; the stand-in atlas has no sizes.
	public void SetSprite(exAtlas atlas, int index, bool resize = true) {
		this.atlas = atlas;
		this.index = index;
	}

	// ex2D rebuilds the mesh here; Background invokes it by name.
	void Awake() {
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class exSpriteFont : MonoBehaviour {
	public string text = "";
	public Color topColor = Color.white, botColor = Color.white;
	public Vector2 scale = new Vector2(1, 1);
	public float outlineWidth = 1;
	public bool useOutline;
}

[RequireComponent(typeof(MeshRenderer))]
public class exSpriteBorder : MonoBehaviour {
	public float width, height;
}

[System.Serializable]
public class exSpriteAnimClip {
	public string name;
	public float length;	// seconds of scaled time
	public bool loop;
}

public class exSpriteAnimation : MonoBehaviour {
	public exSpriteAnimClip[] animations = new exSpriteAnimClip[0];
	public exSpriteAnimClip defaultAnimation;
	public string frameClip;	// clip and frame SetFrame last showed (kept by clones, like the sprite it sets)
	public int frame;
	[System.NonSerialized] exSpriteAnimClip playing;
	[System.NonSerialized] float playTime;

	public void Play(string name) {
		exSpriteAnimClip clip = Find(name);
		if(clip != null) Begin(clip);
	}

	public void PlayDefault() {
		if(defaultAnimation != null) Begin(defaultAnimation);
	}

	public bool IsPlaying(string name) {
		return playing != null && playing.name == name;
	}

	// Shows one frame of a clip, still.
	public void SetFrame(string name, int frame) {
		if(Find(name) == null) return;
		playing = null;
		frameClip = name;
		this.frame = frame;
	}

	void Begin(exSpriteAnimClip clip) {
		playing = clip;
		playTime = 0;
	}

	void Update() {
		if(playing != null && !playing.loop) {
			playTime += Time.deltaTime;
			if(playTime >= playing.length) playing = null;
		}
	}

	exSpriteAnimClip Find(string name) {
		foreach(exSpriteAnimClip clip in animations)
			if(clip != null && clip.name == name) return clip;
		if(defaultAnimation != null && defaultAnimation.name == name) return defaultAnimation;
		Debug.LogError("exSpriteAnimation on " + gameObject.name + ": no clip named " + name);
		return null;
	}
}
