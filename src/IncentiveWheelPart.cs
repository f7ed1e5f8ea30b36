/*
 * Data for one wheel segment: its payout, its base color and the sprite to flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncentiveWheelPart : MonoBehaviour
{
	public float value;

	public Color color;

	public SpriteRenderer sprite;
}
