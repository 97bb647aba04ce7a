/*
 * Whenever it is enabled, resizes a horizontal grid's content rect to fit its active children,
 * then resets its anchored position to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Recalc_length_content : MonoBehaviour {

	void OnEnable()
	{
		Recalculate_length_RectTransform(GetComponent<RectTransform>());
	}

	public void Recalculate_length_RectTransform(RectTransform rectTransform)
	{
		float width = 0;
		GridLayoutGroup Grid = rectTransform.GetComponent<GridLayoutGroup>();
		for (int i = 0; i < rectTransform.transform.childCount; i++)
		{
			if (rectTransform.transform.GetChild(i).gameObject.activeSelf)
			{
				// Each active child adds one cell width plus one spacing. For example, 3 active
				// cells of width 100 with spacing 10 and left padding 20 give 3*110+20 = 350. This
				// needs a GridLayoutGroup on the same object.
				width += Grid.cellSize.x + Grid.spacing.x;
			}
		}

		width += Grid.padding.left;

		rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
		rectTransform.anchoredPosition = Vector2.zero;
	}
}
