/*
 * Moves this object along a graph path toward the clicked point. While the left button is held, a
 * preview path is recomputed each frame and drawn cyan. On release the path is computed again,
 * kept, drawn green and played as a linear tween that replaces any running one.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GraphNavigator : MonoBehaviour
{
	public GraphHolder graphHolder;
	private MapGraph _mGraph;
	private Vector3[] _calculatedPath;
	private Vector3[] _path;
	private Tweener _tweener;
	public float speed = 1.0f;

	void Awake ()
	{
		// Read once, so graphHolder must be assigned before Awake.
		_mGraph = graphHolder.Graph;
	}

	void OnPathComplete ()
	{
		Debug.Log ("OnPathCompleted");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKey (KeyCode.Mouse0)) {
			CalculatePath ();
		} else {
			_calculatedPath = null;
		}

		if (Input.GetKeyUp (KeyCode.Mouse0)) {
			SetPath ();
		}
	}

	void CalculatePath ()
	{
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		_calculatedPath = _mGraph.CalculatePath (transform.position, worldPos);
	}

	void SetPath ()
	{
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		_path = _mGraph.CalculatePath (transform.position, worldPos);
		SetPath (_path);
	}

	public void SetPath (Vector3[] path)
	{
		// A null path leaves any running tween untouched.
		if (path == null) {
			return;
		}

		if (_tweener !=null) {
			HOTween.Kill (_tweener);
		}

		// SpeedBased makes speed units per second, so a 10-unit path at speed 2 takes 5 seconds.
		_tweener = HOTween.To (transform, speed, new TweenParms ()
			.Prop ("position", new PlugVector3Path (path, PathType.Linear).OrientToPath ())
			.Ease (EaseType.Linear)
			.SpeedBased ()
			.OnComplete (OnPathComplete));
	}

	void OnDrawGizmos ()
	{
		if (_path != null) {
			// A one-point path draws nothing.
			for (int i = 0; i < _path.Length - 1; i++) {
				Gizmos.color = Color.green;
				Gizmos.DrawLine (_path[i], _path[i + 1]);
			}
		}

		if (_calculatedPath == null) {
			return;
		}

		for (int i = 0; i < _calculatedPath.Length - 1; i++) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine (_calculatedPath[i], _calculatedPath[i + 1]);
		}
	}
}
