/*
 * Base for tab panels that build segment objects from a prefab under Parent. Start fetches
 * GameManager, runs Setup once and then calls UpdateView, which subclasses override. Update shows
 * or hides each segment by status._isActive every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChildTabManagerBase : MonoBehaviour
{
	public int SegmentNum;

	public GameObject Parent;
	public GameObject PrefSegment;

	protected GameManager manager;

	protected List<SegmentControllerBase> Children;

	private bool isSetupDone = false;

	protected virtual void Start()
	{
		if(!isSetupDone)
		{
			manager = SingletonMonoBehaviour<GameManager>.getInstance();
			Setup();
			isSetupDone = true;	
		}
		UpdateView();
	}
	
	protected virtual void Update(){
		foreach (SegmentControllerBase item in Children) 
		{
			item.gameObject.SetActive(item.status._isActive);
		}
	}
	
	protected virtual void Setup()
	{
		Children = new List<SegmentControllerBase>();

		// Existing children of Parent are removed before the new set is built.
		foreach(Transform child in Parent.transform)
			Destroy(child.gameObject);

		for(int i = 1;i<=SegmentNum;++i)
		{
			GameObject segmentObject = Instantiate(PrefSegment);
			segmentObject.transform.SetParent(Parent.transform);
			segmentObject.transform.localScale = Vector3.one;
			SegmentControllerBase seg = segmentObject.GetComponent<SegmentControllerBase>();
			// Segments get ids from 1 to SegmentNum, so SegmentNum 3 gives 1, 2 and 3, and 0 gives
			// none.
			seg.Init(i);
			seg.SetManager(this);
			Children.Add(seg);
		}
	}

	protected virtual void UpdateView()
	{

	}
}
