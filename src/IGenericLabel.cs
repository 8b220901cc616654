/*
 * Label contract exposing its GameObject, its stroke text and its alpha.
 */
using UnityEngine;

public interface IGenericLabel
{
	GameObject gameObject { get; }

	string strokeText { get; set; }

	float alpha { get; set; }
}
