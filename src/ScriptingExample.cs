/*
 * Shows an image compressed in the background. Awake caches the MeshRenderer and adds a
 * TinyPngThread on a child object, and the Start button (with a non-empty key) hooks callbacks and
 * starts compression. The result bytes become a texture, which Update then applies to the
 * material.
 */
using UnityEngine;
using BrainBit.TinyPNG;

public class ScriptingExample : MonoBehaviour {
	public string ApiKey;
	private string _path;
	private TinyPngThread _thread;
	private Texture2D _texture;
	private MeshRenderer _renderer;

	public void Awake () {
		_path = Application.dataPath + "/unitytinypng/Example/Img/BrainBitStudios.png";
		if(gameObject.GetComponent<MeshRenderer>()){
			_renderer = gameObject.GetComponent<MeshRenderer>();
		}
		var go = new GameObject("New Thread");
		_thread = go.AddComponent<TinyPngThread>();
		go.transform.parent = transform;
	}
	public void Update () {
		if(_texture != null && _renderer != null) {
			_renderer.material.SetTexture(0, _texture);
		}
	}
	public void OnGUI () {
		if(GUILayout.Button("Start") && !string.IsNullOrEmpty(ApiKey)) {
			_thread.ProcessData += _processTexture;
			_thread.Finish += _cleanUp;
			_thread.Name = "Example Thread";
			_thread.Logging = true;
			_thread.Compress(ApiKey, _path);
		}
	}
	private void _processTexture (TinyPngThread thread) {
		if(thread.ResultBytes.Length > 0) {
			// The 40x40 size is only initial; LoadImage resizes the texture to the decoded image.
			_texture = new Texture2D(40,40);
			_texture.LoadImage(thread.ResultBytes);
		}
	}
	private void _cleanUp (TinyPngThread thread) {
		// Removes the thread component; the child GameObject stays.
		Destroy(_thread);
	}
}
