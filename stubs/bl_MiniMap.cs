// Stands in for the bl_MiniMap asset (a mini-map that follows a target). Here it only holds its target.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}
