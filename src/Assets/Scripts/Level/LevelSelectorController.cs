/*
 * Builds and pages the level selection grid. Initialize creates one child page per 20 items of the
 * chosen set, each holding up to 20 LevelItem prefabs in rows of five, and shows the page
 * indicator. Update eases the container towards x = -10 times the current page. OnFlingGesture
 * changes the page, and a backward fling on the first page removes the pages and hides the
 * indicator.
 */
using UnityEngine;

public class LevelSelectorController : MonoBehaviour {
	
	public GameObject LevelItemPrefab;
	
	private GameObject PageIndicatorObj;
	
	public bool PageIndicatorEnabled = false;
	public Texture2D[] PageIndicators;
	
	private int mCurrentPage = 0;
	
	private LevelManager.LevelSet mLoadedSceneSet;
	
	/// <summary>
	/// Item count for each level set, indexed by the set's enum value.
	/// </summary>
	private float[] TOTAL_ITEMS = new float[]{34f, 22f};
	private int ITEMS_PER_PAGE = 20;
	private int ITEMS_PER_LINE = 5;
	
	private float yOffset = 0.25f;
	private float hOffset = 0.5f;
	
	private Vector3 TopLeftPos = new Vector3(-3.0f, 1.85f, 10.0f);
	
	private void Start() {
		mCurrentPage = 0;
		
		PageIndicatorObj = transform.parent.FindChild("PageIndicator").gameObject;
		
		PageIndicatorObj.renderer.enabled = false;
		PageIndicatorEnabled = false;	
	}

	private void Update () {
		Vector3 nextPos = new Vector3(-10.0f, 0.0f, 0.0f);
		nextPos = getCurrentPage() * nextPos;
		
		transform.localPosition = Vector3.Lerp(transform.localPosition, nextPos, 4.0f * Time.deltaTime);
	}

	public void Initialize (LevelManager.LevelSet sceneSet) 
	{
		mLoadedSceneSet = sceneSet;
		
		// 34 items give ceil(1.7) = 2 pages; 22 items also give 2.
		int totalPages = Mathf.CeilToInt(TOTAL_ITEMS[(int)mLoadedSceneSet] / ITEMS_PER_PAGE);
		
		for(int i = 0; i < totalPages; ++i) 
		{
			// Pages sit 10 units apart, matching the -10 per page slide in Update, so the current
			// page lands at the container's origin.
			populatePage(i, i * 10);
		}
		
		PageIndicatorEnabled = true;
		PageIndicatorObj.renderer.enabled = true;
		PageIndicatorObj.renderer.material.mainTexture = PageIndicators[mCurrentPage];
	}
	
	private void populatePage(int page, int deltaX) {
		GameObject pageLevel = new GameObject();
		pageLevel.name = "Page " + page;
		
		pageLevel.transform.parent = this.transform;
		pageLevel.transform.localPosition = Vector3.zero + new Vector3(deltaX, 0.0f);
		pageLevel.transform.localRotation = Quaternion.identity;
				
		for(int i = 0; i < ITEMS_PER_PAGE; ++i) {
			// Numbering is 1-based and runs across pages: slot 0 of page 1 is item 21.
			int itemIndex = ((i + 1) + page*ITEMS_PER_PAGE);
			
			if(itemIndex > TOTAL_ITEMS[(int)mLoadedSceneSet]) {
				break;
			}
			
			Vector3 itemPos = TopLeftPos;
			// Slot 7 is column 2, row 1: x = -3 + 2*1.5 = 0 and y = 1.85 - 1.25 = 0.6.
			itemPos.x += (i%ITEMS_PER_LINE) * (1 + hOffset);
			itemPos.y -= ((i / ITEMS_PER_LINE)) * (1 + yOffset);
	
			GameObject itemObj = (GameObject)Instantiate(LevelItemPrefab);
	 		
			itemObj.transform.parent = pageLevel.transform;
			itemObj.name = "LevelItem" + (i+ 1 + page*ITEMS_PER_PAGE);
			itemObj.transform.localPosition = itemPos;
			itemObj.transform.localRotation = Quaternion.identity;
			
			LevelItem item =  itemObj.GetComponent<LevelItem>();
			item.Initialize(i + 1 + page*ITEMS_PER_PAGE, mLoadedSceneSet);
		}
	}
	
	private void goToNextPage() {
		mCurrentPage++;
		
		PageIndicatorObj.renderer.material.mainTexture = PageIndicators[mCurrentPage];
	}
	
	private void goToPreviousPage() {
		mCurrentPage--;
		
		PageIndicatorObj.renderer.material.mainTexture = PageIndicators[mCurrentPage];
	}
	
	public int getCurrentPage() {
		return mCurrentPage;
	}

    public bool OnFlingGesture(float delta) {
		
		// Uses float division: for 34 items the bound is 1.7 - 1 = 0.7, so only page 0 can move
		// forward.
		if(delta > 0 && getCurrentPage() < ((TOTAL_ITEMS[(int)mLoadedSceneSet]/ITEMS_PER_PAGE) - 1))
		{
			goToNextPage();
			return true;
		}
		else if(delta < 0 && getCurrentPage() >= 1) 
		{
			goToPreviousPage();
			return true;
		} 
		else if(delta < 0 && getCurrentPage() == 0) {
			
			// return to main Menu
			Destroy();
		}
		
		return false;
	}
	
	public void Destroy () {
	
		DestroyItemsHolder();
		
		PageIndicatorEnabled = false;
		PageIndicatorObj.renderer.enabled = false;
	}
	
	private void DestroyItemsHolder() {
		
		// Runs while i < 1.7 for 34 items, covering pages 0 and 1 by the names given in
		// populatePage.
		for(int i = 0; i < (TOTAL_ITEMS[(int)mLoadedSceneSet]/ITEMS_PER_PAGE); ++i) {
			Transform toDestroy = transform.FindChild("Page " + i);
	
			if(toDestroy != null)
				DestroyImmediate(toDestroy.gameObject);
		}
		
	}
}
