/*
 * Holds inspector-set references to one season tab's name label, look-ahead label and toggle.
 */
using UnityEngine;

public class SeasonTab : MonoBehaviour {
	public UILabel LabelName;
	public UILabel LabelLookAhead;
	public UIToggle ToggleTab;
}
