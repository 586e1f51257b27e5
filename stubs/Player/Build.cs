// Stands in for the Unity editor's scene authoring: small helpers the player's scene builders use to make
// objects, placeholder sprites and texts, colliders, buttons and prefabs in code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Build {

	// A GameObject at a world position, under parent (null: scene root), with an optional tag.
	public static GameObject Obj(string name, Transform parent, float x, float y, float z = 0, string tag = null) {
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		if(tag != null) go.tag = tag;
		return go;
	}

	// A blank placeholder sprite whose atlas holds the given sprite names (none: the object's name), showing index 0.
	public static exSprite Sprite(GameObject go, float w, float h, params string[] spriteNames) {
		List<string> names = new List<string>(spriteNames ?? new string[0]);
		if(names.Count == 0) names.Add(go.name);
		exAtlas atlas = new exAtlas();
		atlas.name = go.name + "_atlas";
		atlas.names = names.ToArray();
		exSprite s = go.GetComponent<exSprite>();
		if(s == null) s = go.AddComponent<exSprite>();
		s.atlas = atlas;
		s.index = 0;
		s.width = w;
		s.height = h;
		return s;
	}

	// An object with a placeholder sprite.
	public static exSprite Pic(string name, Transform parent, float x, float y, float z, float w, float h, params string[] names) {
		return Sprite(Obj(name, parent, x, y, z), w, h, names);
	}

	// A text object at a world position.
	public static exSpriteFont Text(string name, Transform parent, float x, float y, float z, string text) {
		exSpriteFont f = Obj(name, parent, x, y, z).AddComponent<exSpriteFont>();
		f.text = text;
		return f;
	}

	// A text whose authored content is a language key (MultiLangText translates it at Start).
	public static exSpriteFont Key(string name, Transform parent, float x, float y, float z, string key) {
		exSpriteFont f = Text(name, parent, x, y, z, key);
		f.gameObject.AddComponent<MultiLangText>();
		return f;
	}

	public static BoxCollider Box(GameObject go, float w, float h, bool trigger = false) {
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(w, h, 1);
		c.isTrigger = trigger;
		return c;
	}

	public static SphereCollider Ball(GameObject go, float radius, bool trigger = false) {
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	// A tappable button: tag "button", a sprite, a trigger box (taps hit triggers; goblins fly through them), the
	// component T and a "label" child showing text, or with text null the name as a language key.
	public static T Btn<T>(string name, Transform parent, float x, float y, float z = 0, float w = 200, float h = 60, string text = null) where T : global::Button {
		GameObject go = Obj(name, parent, x, y, z, "button");
		Sprite(go, w, h, name);
		Box(go, w, h, true);
		T b = go.AddComponent<T>();
		b.label = text == null ? Key("label", b.transform, x, y, z - 1, name) : Text("label", b.transform, x, y, z - 1, text);
		return b;
	}

	public static global::Button Btn(string name, Transform parent, float x, float y, float z = 0, float w = 200, float h = 60, string text = null) {
		return Btn<global::Button>(name, parent, x, y, z, w, h, text);
	}

	public static ParticleSystem Particle(string name, Transform parent, float x, float y, float z) {
		return Obj(name, parent, x, y, z).AddComponent<ParticleSystem>();
	}

	// 0.5 s clips (idle and default ones loop), the first being the default.
	public static exSpriteAnimation Anim(GameObject go, params string[] clips) {
		exSpriteAnimation a = go.AddComponent<exSpriteAnimation>();
		a.animations = clips.Select(c => new exSpriteAnimClip { name = c, length = 0.5f, loop = c.StartsWith("idle") || c.StartsWith("default") }).ToArray();
		a.defaultAnimation = a.animations.FirstOrDefault();
		return a;
	}

	// Takes root (and its children) out of the scene so it only serves as an Instantiate original.
	public static GameObject Prefab(GameObject root) {
		Host.MakePrefab(root);
		return root;
	}

	public static T Prefab<T>(T c) where T : Component {
		Host.MakePrefab(c.gameObject);
		return c;
	}
}
