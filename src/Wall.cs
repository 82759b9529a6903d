/*
 * Links a wall object to a Section assigned in the Inspector.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
	public Section section;
}
