using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds SegmentNum segments from a prefab and shows or hides each one every frame according to
/// its status._isActive.
/// </summary>
public class ChildTabManagerBase : MonoBehaviour
{
	public int SegmentNum;

	public GameObject Parent;
	public GameObject PrefSegment;

	protected GameManager manager;

	protected List<SegmentControllerBase> Children;

	private bool isFirstStart = false;

	/// <summary>
	/// The guard keeps Setup to the first Start, so a later call only refreshes the view.
	/// </summary>
	protected virtual void Start()
	{
		if(!isFirstStart)
		{
			manager = SingletonMonoBehaviour<GameManager>.getInstance();
			Setup();
			isFirstStart = true;	
		}
		UpdateView();
	}
	
	/// <summary>
	/// Children is null until Setup has run in Start.
	/// </summary>
	protected virtual void Update(){
		foreach (SegmentControllerBase item in Children) 
		{
			item.gameObject.SetActive(item.status._isActive);
		}
	}
	
	protected virtual void Setup()
	{
		Children = new List<SegmentControllerBase>();

		// Clears any placeholders under Parent before the segments are built.
		foreach(Transform tmp in Parent.transform)
			Destroy(tmp.gameObject);

		// Segment ids start at 1 to match the master ids.
		for(int i = 1;i<=SegmentNum;++i)
		{
			GameObject bullet = (GameObject)Instantiate(PrefSegment);
			bullet.transform.SetParent(Parent.transform);
			// Scale is reset because SetParent keeps the world scale.
			bullet.transform.localScale = new Vector3(1f,1f,1f);
			SegmentControllerBase seg = bullet.GetComponent<SegmentControllerBase>();
			seg.Init(i);
			seg.SetManager(this);
			Children.Add(seg);
		}
	}

	protected virtual void UpdateView()
	{

	}
}
