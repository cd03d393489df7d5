// The engine rules the game's code relies on: message order, coroutine waits, Destroy at the end of the frame,
// scene changes keeping DontDestroyOnLoad roots, serialized-field fill, Instantiate re-pointing references inside nested
// serialized values, and Raycast picking the nearest collider.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Recorder : MonoBehaviour
	{
		public static List<string> Log = new List<string>();
		[SerializeField] UILabel _label;
		public UILabel Label { get { return _label; } }
		void Awake() { Log.Add("Awake"); DontDestroyOnLoad(gameObject); }
		void OnEnable() { Log.Add("OnEnable"); }
		IEnumerator Start() { Log.Add("Start"); yield return new WaitForSeconds(1f); Log.Add("Waited " + Time.frameCount); yield return Inner(); Log.Add("AfterInner"); }
		IEnumerator Inner() { yield return null; Log.Add("Inner"); }
		void Update() { if (!Log.Contains("Update")) Log.Add("Update"); }
		void OnDisable() { Log.Add("OnDisable"); }
		void OnDestroy() { Log.Add("OnDestroy"); }
	}

	public class Labelled : MonoBehaviour
	{
		[System.Serializable] public struct Pair { public UILabel Label; public string Id; }
		public Pair[] Pairs;
	}

	public class EngineRulesTests
	{
		public EngineRulesTests()
		{
			Runtime.Reset();
			Recorder.Log.Clear();
			Runtime.RegisterScene("A", new ObjectSpec("Keep", typeof(Recorder)), new ObjectSpec("Drop"));
			Runtime.RegisterScene("B", new ObjectSpec("Other"));
			UnityEngine.SceneManagement.SceneManager.LoadScene("A");
			Runtime.Step();
		}

		[Fact]
		public void MessagesRunInOrderAndCoroutinesWait()
		{
			Assert.Equal(new[] { "Awake", "OnEnable", "Start" }, Recorder.Log.GetRange(0, 3));
			Assert.Contains("Update", Recorder.Log);
			int started = Time.frameCount;
			Runtime.Run(0.9f);
			Assert.DoesNotContain(Recorder.Log, l => l.StartsWith("Waited"));
			Runtime.Run(0.2f);
			Assert.Contains(Recorder.Log, l => l.StartsWith("Waited"));
			Runtime.Run(0.1f);
			Assert.Equal(new[] { "Inner", "AfterInner" }, Recorder.Log.GetRange(Recorder.Log.Count - 2, 2));
		}

		[Fact]
		public void DestroyTakesEffectAtTheEndOfTheFrame()
		{
			GameObject keep = GameObject.Find("Keep");
			Object.Destroy(keep);
			Assert.True(keep != null);
			Runtime.Step();
			Assert.True(keep == null);
			Assert.Equal(new[] { "OnDisable", "OnDestroy" }, Recorder.Log.GetRange(Recorder.Log.Count - 2, 2));
		}

		[Fact]
		public void SceneChangeKeepsDontDestroyOnLoadRootsAndFillsFields()
		{
			GameObject keep = GameObject.Find("Keep");
			Assert.Equal("_label", keep.GetComponent<Recorder>().Label.name);
			UnityEngine.SceneManagement.SceneManager.LoadScene("B");
			Runtime.Step();
			Assert.NotNull(GameObject.Find("Keep"));
			Assert.NotNull(GameObject.Find("Other"));
			Assert.Null(GameObject.Find("Drop"));
		}

		[Fact]
		public void InstantiateRepointsReferencesInsideNestedSerializedValues()
		{
			GameObject template = new GameObject("Template"), child = new GameObject("Child");
			child.transform.parent = template.transform;
			template.AddComponent<Labelled>().Pairs = new[] { new Labelled.Pair { Label = child.AddComponent<UILabel>(), Id = "A" } };
			Labelled copy = Object.Instantiate(template).GetComponent<Labelled>();
			Assert.Same(copy.transform.Find("Child").GetComponent<UILabel>(), copy.Pairs[0].Label);
		}

		[Fact]
		public void RaycastPicksTheNearestCollider()
		{
			GameObject near = new GameObject("Near");
			near.AddComponent<BoxCollider>();
			near.transform.position = new Vector3(0, 0, 5);
			GameObject far = new GameObject("Far");
			far.AddComponent<BoxCollider>();
			far.transform.position = new Vector3(0, 0, 10);
			RaycastHit hit;
			Assert.True(Physics.Raycast(new Ray(Vector3.zero, Vector3.forward), out hit));
			Assert.Equal("Near", hit.collider.name);
			Assert.Equal(4.5f, hit.distance, 3);
			Assert.Equal(2, Physics.RaycastAll(new Ray(Vector3.zero, Vector3.forward)).Length);
		}
	}
}
