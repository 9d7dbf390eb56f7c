/*
 * Merges the meshes of a block's sub-blocks into one combined mesh per material key, and does
 * nothing unless a DodoGameBlock is on the same object. Compress first collects the direct
 * children that hold a VPaintGroup. It then groups their children's MeshRenderers by first shared
 * material name, with non-shadow-casting renderers sharing one key. Each group is reparented under
 * a new holder and run through SimpleMeshCombiner, and afterwards the component destroys itself.
 * compressSubBlock applies the same grouping to a single sub-block.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dodo game block compressor.
/// Compress all the meshes of the sub-blocks of the given block into
/// combined meshes, one per material
/// </summary>
public class DodoGameBlockCompressor : TELVOVIO.Engine.BaseMonoBehaviour 
{
	public void Compress()
    {
		// Without a DodoGameBlock on this object nothing is touched and the component stays
		// attached.
		if( !isDodoGameBlock() )
        {
			return;
		}
		
		List<GameObject> subBlockList = new List<GameObject>();
		
		// Retrieve all sub-blocks
		for( int i = 0; i < transform.childCount; i++ )
		{
			// Only direct children are tested, so deeper nesting counts only through the
			// VPaintGroup search in isSubGameBlock.
			if( isSubGameBlock( transform.GetChild( i ) ) )
			{
				subBlockList.Add( transform.GetChild( i ).gameObject );
			}
		}
		
		// Group the meshes of every sub-block by material
		Dictionary<string, List<GameObject>> list = new Dictionary<string, List<GameObject>>();
		
		foreach( GameObject block in subBlockList )
		{
			Transform blockTransform = block.transform;
			
			for( int i = 0; i < blockTransform.childCount; i++ )
			{
				MeshRenderer meshRdr = blockTransform.GetChild( i ).GetComponent<MeshRenderer>();
				
				if( !meshRdr )
	            {
					continue;
				}
					
				// Only the first shared material names the group. A renderer with several
				// materials is grouped by its first one.
				string mat = meshRdr.sharedMaterials[0].name;
				// Renderers that cast no shadows all share one key, whatever their material, so
				// they end up in one combined mesh of their own.
				if( !meshRdr.castShadows )
	            {
					mat = "DODO_Palms_NoShadow";
				}
				
				if( !list.ContainsKey( mat ) )
	            {
					list.Add( mat, new List<GameObject>() );
				}
				list[ mat ].Add( meshRdr.gameObject );
			}
		}
		
		foreach( KeyValuePair<string, List<GameObject>> pair in list )
		{
			// Each holder is named after its material key and parented to this block, so the
			// combined meshes stay under it.
			GameObject holder = new GameObject( pair.Key );
			holder.transform.parent = transform;
			
			// Reparent
			foreach( GameObject go in pair.Value )
			{
				go.transform.parent = holder.transform;
			}
			
			// Add mesh combiner
			TELVOVIO.Engine.SimpleMeshCombiner combiner = holder.AddComponent<TELVOVIO.Engine.SimpleMeshCombiner>();
			combiner.destroyChildren = true;
		
			// Combine
			combiner.Combine();
		}
		
		// Clean me
		DestroyImmediate( this );
	}
	
	private bool isDodoGameBlock()
    {
		DodoGameBlock block = GetComponent<DodoGameBlock>();
		return block != null;
	}
	
	private bool isSubGameBlock( Transform t )
    {
		// A child counts as a sub-block when it or any of its active descendants holds a
		// VPaintGroup.
		return t.GetComponentInChildren<VPaintGroup>() != null;
	}
	
	private void compressSubBlock( GameObject block )
    {
		Dictionary<string, List<GameObject>> list = new Dictionary<string, List<GameObject>>();
		Transform blockTransform = block.transform;
		
		for( int i = 0; i < blockTransform.childCount; i++ )
		{
			MeshRenderer meshRdr = blockTransform.GetChild( i ).GetComponent<MeshRenderer>();
			
			if( !meshRdr )
            {
				continue;
			}
				
			string mat = meshRdr.sharedMaterials[0].name;
			if( !meshRdr.castShadows )
            {
				mat = "DODO_Palms_NoShadow";
			}
			
			if( !list.ContainsKey( mat ) )
            {
				list.Add( mat, new List<GameObject>() );
			}
			list[ mat ].Add( meshRdr.gameObject );
		}
		
		foreach( KeyValuePair<string, List<GameObject>> pair in list )
		{
			GameObject holder = new GameObject( pair.Key );
			// Unlike Compress, holders here go under the given sub-block, not under this object.
			holder.transform.parent = blockTransform;
			
			// Reparent
			foreach( GameObject go in pair.Value )
			{
				go.transform.parent = holder.transform;
			}
			
			// Add mesh combiner
			TELVOVIO.Engine.SimpleMeshCombiner combiner = holder.AddComponent<TELVOVIO.Engine.SimpleMeshCombiner>();
			combiner.destroyChildren = true;
		
			// Combine
			combiner.Combine();
		}
	}
}
