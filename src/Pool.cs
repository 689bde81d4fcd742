/*
 * Parks instances of one Resources prefab, inactive, under a holder object that survives scene
 * loads, and lends them out on request. Each element is tracked in either the ready dictionary or
 * the lent dictionary, keyed by its PoolElement component. Pop moves an element to the lent set,
 * activates it and subscribes to its finish event. When that event fires, the handler pushes the
 * element back, which deactivates and reparents it. An empty pool grows by one instance when Pop
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Pool
{
    GameObject mPoolObject;
    string mPoolName;
    string mResourceName;
    readonly Vector3 mPoolPosition = new Vector3( 0f, 0f, 0f );

    Dictionary< PoolElement, GameObject > mPool_In = new Dictionary<PoolElement, GameObject>( );
    Dictionary< PoolElement, GameObject > mPool_Out = new Dictionary<PoolElement, GameObject>( );

    public Pool( string resourcePath, string poolName, int initialSize )
    {
        mPoolName = poolName;

        mPoolObject = new GameObject( mPoolName );
        mPoolObject.transform.position = mPoolPosition;
        Object.DontDestroyOnLoad( mPoolObject );

        mResourceName = resourcePath;

        for ( int i = 0; i < initialSize; i++ )
            CreateElementAndIncPool( );
    }

    void CreateElementAndIncPool( )
    {
        // The prefab must carry a PoolElement component, because Push uses that component as the
        // dictionary key.
        Object resource = Resources.Load( PoolManager.POOL_PATH_PREFIX + mResourceName );
        GameObject newGameObject = Object.Instantiate( resource ) as GameObject;
        PoolElement poolElem = newGameObject.GetComponent( typeof( PoolElement ) ) as PoolElement;

        Push( poolElem, newGameObject, true );
    }

    void Push( PoolElement poolElem, GameObject poolObj, bool justCreated )
    {
        // Unsubscribing here stops a returned element from reaching this handler until it is
        // popped again.
        poolElem.PoolElementActionFinished -= HandlePoolElementActionFinished;
        poolObj.transform.parent = mPoolObject.transform;
        poolObj.transform.position = mPoolPosition;
        poolObj.gameObject.SetActive( false );

        // Dictionary.Add throws if this element is already in the ready set.
        mPool_In.Add( poolElem, poolObj );
        mPool_Out.Remove( poolElem );
    }

	// Pop an element from the pool.
	// Normally the pool is initialized with enough pre - instantiated elements, but
	// when we Pop and there's no element ready, the manager automatically instantiates a new one
	public GameObject Pop( )
	{
		if( mPool_In.Count == 0 )
		{
			Debug.LogWarning( "Pool (" + mPoolName + ") had no ready pre-instantiated element and had to create one. Consider increasing the pool's initial size." );
			CreateElementAndIncPool();
		}

        // Dictionary enumeration order is unspecified, so which ready element is handed out is
        // arbitrary.
        var elem = mPool_In.ElementAt( 0 );    // pick first value in the dictionary

        mPool_In.Remove( elem.Key );
        mPool_Out.Add( elem.Key, elem.Value );

        elem.Key.PoolElementActionFinished += HandlePoolElementActionFinished;

        // Activate
        elem.Value.SetActive( true );
        elem.Key.OnPopped( );

        // Return element
        return elem.Value;
    }
    
    private void HandlePoolElementActionFinished(object sender, PoolManager.PoolElementActionFinishedEventArgs e)
    {
        // The lookup works only if the event's sender is the element's GameObject rather than its
        // component.
        var poolGameObject = sender as GameObject;
        var poolingElement = poolGameObject.GetComponent( typeof( PoolElement ) ) as PoolElement;

        Push(poolingElement, poolGameObject, false);
    }
}
