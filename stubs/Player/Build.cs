// Stands in for the Unity editor's scene authoring: small helpers the player's scene builders use to make
// objects, placeholder sprites and texts, colliders, buttons and prefabs in code.
using System.Collections.Generic;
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

	// A blank placeholder sprite whose atlas holds the given sprite names (at least one), showing index 0.
	public static exSprite Sprite(GameObject go, float w, float h, params string[] spriteNames) {
		List<string> names = new List<string>(spriteNames ?? new string[0]);
		if(names.Count == 0) names.Add("blank");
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

	// A text object at a world position.
	public static exSpriteFont Text(string name, Transform parent, float x, float y, float z, string text) {
		exSpriteFont f = Obj(name, parent, x, y, z).AddComponent<exSpriteFont>();
		f.text = text;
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

	// A tappable button: tag "button", a sprite, a box collider and the component T.
	public static T Button<T>(string name, Transform parent, float x, float y, float z, float w = 100, float h = 50) where T : global::Button {
		GameObject go = Obj(name, parent, x, y, z, "button");
		Sprite(go, w, h, name);
		Box(go, w, h);
		return go.AddComponent<T>();
	}

	// Takes root (and its children) out of the scene so it only serves as an Instantiate original.
	public static GameObject Prefab(GameObject root) {
		Host.MakePrefab(root);
		return root;
	}
}
