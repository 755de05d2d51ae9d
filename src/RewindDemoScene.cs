/*
 * Runs a demo scene for a rewind system through static members of RewindManager. On-screen buttons
 * and keys start, stop, freeze and unfreeze rewinding, place explosions or cubes where the mouse
 * ray hits the scene, and flip custom rewindable bools. Two coroutines started in Start keep
 * changing the custom floats and play random clips on the character while no rewind runs, and each
 * clip start is passed to RecAnimationPoint. Text meshes show the custom values every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Arrow
{
	public GameObject sprite;
	public GameObject tar;
	public UnityEngine.UI.Image img;

	/// <summary>
	/// Not set by the constructor, so it starts false.
	/// </summary>
	public bool mirrorHover;
	public Arrow(GameObject sprite, GameObject tar, UnityEngine.UI.Image img)
	{
		this.sprite = sprite;
		this.tar = tar;
		this.img = img;
	}
}

public class RewindDemoScene : MonoBehaviour
{
	public Ray MyRay;
	public RaycastHit MyRaycastHit;

	public GameObject Cube;
	public GameObject CubeNoRig;
	public GameObject Animan;
	public GameObject MyFloatText;
	public GameObject MyFloatText2;
	public GameObject MyBoolText;
	public GameObject MyBoolText2;
	public GameObject Explosion;

	private bool _showGUI;
	private Rect _windowRect = new Rect(10, 40, 210, 140);

	private void Awake()
	{
	}

	/// <summary>
	/// Setting float 1 to 100 makes the two floats move apart, since YieldFloat raises float 0 and
	/// lowers float 1.
	/// </summary>
	private void Start()
	{
		//declare your custom float array here
		RewindManager.MyRewindFloat[1] = 100;

		//declare your custom bool array here
		RewindManager.MyRewindBool[0] = true;

		//changing animation layer example
		Animan.transform.GetChild(0).GetComponent<Animation>()["AnimanJump"].layer = 2;
		// In the legacy Animation component, clips on higher layers get their blend weight first.
		Animan.transform.GetChild(0).GetComponent<Animation>()["AnimanSuperman"].layer = 3;

		StartCoroutine(YieldFloat());
		StartCoroutine(YieldAnim());
		_showGUI = true;
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 100, 20), "Show/Hide Info")) {
			_showGUI = !_showGUI;
		}

		if (GUI.Button(new Rect(120, 10, 100, 20), "Reload scene")) {
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		// The slider and Rewind button appear only while no rewind runs. During a rewind the same
		// spot shows Stop.
		if (RewindManager.RewindStarted == false) {
			RewindManager.RewindSpeed = GUI.HorizontalSlider(new Rect(330, 15, 160, 20), RewindManager.RewindSpeed, 0.1f, 5f);
			GUI.Label(new Rect(230, 10, 100, 20), "Rewind speed:");

			if (GUI.Button(new Rect(500, 10, 80, 20), "Rewind")) {
				RewindManager.StartRewind();
			}
		} else if (GUI.Button(new Rect(500, 10, 80, 20), "Stop")) {
			RewindManager.StopRewind();
		}

		if (_showGUI) {
			_windowRect = GUI.Window(0, _windowRect, InfoWindow, "Info");
		}
	}

	private void InfoWindow(int windowId)
	{
		// Called on every draw of the window, so it keeps the info window in front.
		GUI.FocusWindow(0);
		GUI.Label(new Rect(10, 20, 300, 20), "Hold [S] to rewind time");
		GUI.Label(new Rect(10, 40, 300, 20), "Hold [F] to freeze time");
		GUI.Label(new Rect(10, 60, 300, 20), "[E] - Create an explosion");
		GUI.Label(new Rect(10, 80, 300, 20), "[Q] - Create cube");
		GUI.Label(new Rect(10, 100, 300, 20), "[R] - Switch custom bool");
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F)) {
			RewindManager.FreezeAll();
		}

		if (Input.GetKeyUp(KeyCode.F)) {
			RewindManager.UnfreezeAll();
		}

		// R flips both custom bools, not only the first one that the info window mentions.
		if (Input.GetKeyDown(KeyCode.R)) {
			RewindManager.MyRewindBool[0] = !RewindManager.MyRewindBool[0];
			RewindManager.MyRewindBool[1] = !RewindManager.MyRewindBool[1];
		}

		MyFloatText.GetComponent<TextMesh>().text = "Custom float 1 = " + RewindManager.MyRewindFloat[0].ToString("0.0");
		MyFloatText2.GetComponent<TextMesh>().text = "Custom float 2 = " + RewindManager.MyRewindFloat[1].ToString("0.0");

		MyBoolText.GetComponent<TextMesh>().text = "Custom bool 1 = " + RewindManager.MyRewindBool[0];
		MyBoolText2.GetComponent<TextMesh>().text = "Custom bool 2 = " + RewindManager.MyRewindBool[1];
		MyRay = Camera.main.ScreenPointToRay(Input.mousePosition);

		// Each mouse-targeted key needs a ray hit, so pressing E, Q or D over empty space does
		// nothing.
		if (Physics.Raycast(MyRay, out MyRaycastHit)) {
			if (Input.GetKeyDown(KeyCode.E)) {
				Explosion.transform.position = MyRaycastHit.point + new Vector3(0, 0.1f, 0);

				Explosion.GetComponent<ParticleSystem>().Play();

				// Only registered rewind units that have a Rigidbody get the force of 3000,
				// centred on the hit point with radius 100.
				foreach (GameObject targetObject in RewindManager.RewindObj.GetComponent<RewindManager>().RewUnits) {
					if (targetObject != null && targetObject.GetComponent<Rigidbody>()) {
						targetObject.GetComponent<Rigidbody>().AddExplosionForce(3000, MyRaycastHit.point, 100f);
					}
				}
			}

			if (Input.GetKeyDown(KeyCode.Q)) {
				GameObject CubeNew = Instantiate(Cube, MyRaycastHit.point + new Vector3(0, 5, 0), Quaternion.identity);
				// Instantiate names the copy with a "(Clone)" suffix, so renaming it lets the D
				// check below match it.
				CubeNew.name = "Cube";
			}

			if (Input.GetKeyDown(KeyCode.D)) {
				if (MyRaycastHit.collider.name == "Cube") {
					Destroy(MyRaycastHit.collider.gameObject);
				}
			}
		}

		// The manual spinning runs only while no rewind is in progress.
		if (RewindManager.RewindStarted == false) {
			CubeNoRig.transform.Rotate(Vector3.down * Time.deltaTime * 30);
			CubeNoRig.transform.GetChild(0).transform.Rotate(Vector3.up * Time.deltaTime * 60);
			Animan.transform.Rotate(Vector3.down * Time.deltaTime * 30);
		}
	}

	IEnumerator YieldAnim()
	{
		while (true) {
			if (!RewindManager.RewindStarted) {
				// Integer arguments give an int from 2 to 5, so the wait is 2, 3, 4 or 5 seconds.
				// Range(0, 2) below picks 0 or 1.
				float rand = Random.Range(2, 6);
				yield return new WaitForSeconds(rand);

				if (Random.Range(0, 2) == 0) {
					Animan.transform.GetChild(0).GetComponent<Animation>().Play("AnimanJump");
					RewindManager.RecAnimationPoint(Animan.transform.GetChild(0).gameObject, "AnimanJump", RewindTimeData.PlType.Play);
				} else {
					Animan.transform.GetChild(0).GetComponent<Animation>().CrossFade("AnimanSuperman");
					RewindManager.RecAnimationPoint(Animan.transform.GetChild(0).gameObject, "AnimanSuperman", RewindTimeData.PlType.Play);
				}
			} else {
				// During a rewind the loop checks again every 0.1 seconds.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	IEnumerator YieldFloat()
	{
		while (true) {
			if (!RewindManager.RewindStarted) {
				yield return new WaitForSeconds(0.1f);
				// After one second of ten steps, float 0 has risen by 1.0 and float 1 has gone
				// from 100 to 99.0.
				RewindManager.MyRewindFloat[0] += 0.1f;
				RewindManager.MyRewindFloat[1] -= 0.1f;
			} else {
				// This wait is far shorter than a frame, so during a rewind the loop checks about
				// once per frame.
				yield return new WaitForSeconds(0.0001f);
			}
		}
	}
}
