/*
 * Shows a scrolling list of maxItem entries in rows of maxSplit by reusing a fixed pool of objects
 * cloned from a layout prefab. Initialize must run first: it measures the prefab and clones enough
 * copies to cover the visible area plus one line. UpdateListGraphics runs on every scroll and from
 * SetItemCount. It moves objects between the cached and unused lists so only entries in view are
 * active, and tells each reused object to reload for its new index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

public class QuickDynamicList : MonoBehaviour
{
	public tk2dUILayout prefabItem;
	public int maxItem = 1;
	public int maxSplit = 1;

	/// <summary>
	/// Length of one item along the scroll axis and across it, measured from the prefab bounds in
	/// Initialize.
	/// </summary>
	float itemStride = 0;
	float itemStrideSplit = 0;

	int maxVisibleItems;

	public tk2dUIScrollableArea scrollableArea;

	List<Transform> cachedContentItems = new List<Transform>();
	List<Transform> unusedContentItems = new List<Transform>();
	/// <summary>
	/// Index of the item held by cachedContentItems[0], or -1 when nothing is cached; the cached
	/// list holds consecutive indices from here.
	/// </summary>
	int firstCachedItem = -1;

	public tk2dTextMesh numItemsTextMesh;

	public bool isInited = false;

	private void OnEnable()
	{
		scrollableArea.OnScroll += OnScroll;
	}

	private void OnDisable()
	{
		scrollableArea.OnScroll -= OnScroll;
	}

	public void Initialize()
	{
		prefabItem.transform.parent = null;
		prefabItem.gameObject.SetActive(false);

		if (scrollableArea.scrollAxes == tk2dUIScrollableArea.Axes.XAxis)
		{
			itemStride = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
			itemStrideSplit = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
		}
		else
		{
			itemStride = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
			itemStrideSplit = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
		}

		// Example: a visible length of 10 with a stride of 3 gives ceil(3.33) + 1 = 5 lines, times
		// a maxSplit of 2 gives 10 pooled objects; the extra line covers a partly scrolled-in row.
		maxVisibleItems = (Mathf.CeilToInt(scrollableArea.VisibleAreaLength / itemStride) + 1) * maxSplit;

		float contentLength = 0;

		for (int i = 0; i < maxVisibleItems; ++i)
		{
			tk2dUILayout dupe = GameObject.Instantiate(prefabItem);
			dupe.transform.parent = scrollableArea.contentContainer.transform;
			dupe.transform.localPosition = new Vector3((i / maxSplit) * itemStride, -((i % maxSplit) * itemStrideSplit), -1);
			dupe.transform.gameObject.SetActive(false);

			unusedContentItems.Add(dupe.transform);

			if (i % maxSplit == 0)
				contentLength += itemStride;
		}

		isInited = true;
	}

	void CustomizeListObject(Transform contentRoot, int itemId)
	{
		contentRoot.GetComponent<DynamicListListenerInterface>().OnReloadContent(itemId);

		if (scrollableArea.scrollAxes == tk2dUIScrollableArea.Axes.XAxis)
		{
			contentRoot.localPosition = new Vector3((itemId / maxSplit) * itemStride, -((itemId % maxSplit) * itemStrideSplit), -1);

		}
		else
		{
			// Vertical lists place items across a row by index modulo maxSplit and step down by
			// line; horizontal lists step right by line and down within a column.
			contentRoot.localPosition = new Vector3((itemId % maxSplit) * itemStrideSplit, -((itemId / maxSplit) * itemStride), -1);
		}
	}

	// Call this whenever the number of items changes
	public void SetItemCount(int numItems)
	{
		maxItem = numItems;
		UpdateListGraphics();

		if (numItemsTextMesh != null)
		{
			numItemsTextMesh.text = "COUNT: " + numItems.ToString();
		}
	}

	void OnScroll(tk2dUIScrollableArea scrollableArea)
	{
		UpdateListGraphics();
	}

	public void UpdateListGraphics()
	{
		float scrollOffset = scrollableArea.Value * (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
		// Turns the normalized scroll value into a distance, then into the first item of a whole
		// line: offset 7.5, stride 3 and maxSplit 2 give item 4.
		int newFirstCachedItem = Mathf.FloorToInt(scrollOffset / itemStride) * maxSplit;

		// Update content length
		float contentLength = (maxItem / maxSplit + 1) * itemStride;
		if (!Mathf.Approximately(contentLength, scrollableArea.ContentLength))
		{
			// When everything fits, the scroll resets to the top and all cached objects return to
			// the pool so they are rebuilt from item 0.
			if (contentLength <= scrollableArea.VisibleAreaLength)
			{
				scrollableArea.Value = 0;
				for (int i = 0; i < cachedContentItems.Count; ++i)
				{
					cachedContentItems[i].gameObject.SetActive(false);
					unusedContentItems.Add(cachedContentItems[i]);
				}
				cachedContentItems.Clear();
				firstCachedItem = -1;
				newFirstCachedItem = 0;
			}
			scrollableArea.ContentLength = contentLength;
			if (scrollableArea.ContentLength > scrollableArea.VisibleAreaLength)
			{
				scrollableArea.Value = scrollOffset / (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
			}
		}

		int lastItem = Mathf.Min(newFirstCachedItem + maxVisibleItems, maxItem);

		// Drops items that scrolled off the front, then trims the tail past lastItem; if either
		// empties the cache, it is rebuilt from scratch below.
		while (firstCachedItem >= 0 && firstCachedItem < newFirstCachedItem)
		{
			firstCachedItem++;
			cachedContentItems[0].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[0]);
			cachedContentItems.RemoveAt(0);
			if (cachedContentItems.Count == 0)
			{
				firstCachedItem = -1;
			}
		}

		while (firstCachedItem >= 0 && firstCachedItem + cachedContentItems.Count > lastItem)
		{
			cachedContentItems[cachedContentItems.Count - 1].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[cachedContentItems.Count - 1]);
			cachedContentItems.RemoveAt(cachedContentItems.Count - 1);
			if (cachedContentItems.Count == 0)
			{
				firstCachedItem = -1;
			}
		}

		if (firstCachedItem < 0)
		{
			firstCachedItem = newFirstCachedItem;
			int endItem = Mathf.Min(firstCachedItem + maxVisibleItems, maxItem);
			for (int i = firstCachedItem; i < endItem; ++i)
			{
				Transform t = unusedContentItems[0];
				cachedContentItems.Add(t);
				unusedContentItems.RemoveAt(0);
				CustomizeListObject(t, i);
				t.gameObject.SetActive(true);
			}
		}
		else
		{
			while (firstCachedItem > newFirstCachedItem)
			{
				firstCachedItem--;
				Transform t = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				cachedContentItems.Insert(0, t);
				CustomizeListObject(t, firstCachedItem);
				t.gameObject.SetActive(true);
			}

			while (firstCachedItem + cachedContentItems.Count < lastItem)
			{
				Transform t = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				CustomizeListObject(t, firstCachedItem + cachedContentItems.Count);
				cachedContentItems.Add(t);
				t.gameObject.SetActive(true);
			}
		}
	}
}
