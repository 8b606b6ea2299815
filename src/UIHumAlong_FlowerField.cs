/*
 * One serializable flower field: a stalk transform plus flowers at three heights.
 */
using UnityEngine;

[System.Serializable]
public class UIHumAlong_FlowerField {
	public Transform Stalk;
	public UIHumAlong_Flower Low;
	public UIHumAlong_Flower Med;
	public UIHumAlong_Flower High;
}
