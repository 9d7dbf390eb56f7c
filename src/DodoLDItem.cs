/*
 * Base for level-design markers that spawn items; GetParentGameBlock starts at the object's
 * parent, walks up the chain and returns the nearest DodoGameBlock, or null on reaching the root.
 */
using UnityEngine;

public abstract class DodoLDItem : MonoBehaviour
{
	public abstract void SpawnItem();

	public abstract void RegisterItem();

	public DodoGameBlock GetParentGameBlock(GameObject p_object)
	{
		if (p_object.transform.parent == null)
		{
			return null;
		}
		
		DodoGameBlock res = p_object.transform.parent.GetComponent<DodoGameBlock>();
		if (res != null)
		{
			return res;
		}
		else
		{
			return GetParentGameBlock(p_object.transform.parent.gameObject);
		}
	}
	
}
