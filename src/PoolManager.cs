using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/*
	Use this class the following way:
		1. Create prefabs that you'd like to have in a pool.
		2. Place these prefabs in a folder named "Resources/Poolables".
		3. Add the component "PoolElement" to these prefabs.
		4. Create pools of these prefabs by calling CreatePool("yourPath", initialSize).
		5. Pop elements from the pool by calling Pop("yourPath").

	Every time a Pool is created, the prefabs are instantiated into it.
	By calling Pop, the instances are retrieved from this Pool.
	When an element raises its "PoolElementActionFinished" event, it is pushed back into the pool.
*/

public class PoolManager {
    /// <summary>
    /// Created once in the static constructor, so it exists before any scene object asks for it.
    /// </summary>
    public static PoolManager Instance { get; private set; }
    
    public const string POOL_PATH_PREFIX = "Poolables/";
    const string POOL_NAME_PREFIX = "Pool_";
    
    static PoolManager()
    {
        Instance = new PoolManager();
    }

    Dictionary< string, Pool > mPools = new Dictionary<string, Pool>( );

	/// <summary>
	/// Pools are keyed by "Pool_" plus the resource path; a second call for the same path keeps the
	/// existing pool and ignores the new size.
	/// </summary>
	public void CreatePool( string resourcePath, int initialSize )
    {
        if( !mPools.ContainsKey( GetPoolName( resourcePath ) ) )
            mPools[ GetPoolName( resourcePath ) ] = new Pool( resourcePath, GetPoolName( resourcePath ), initialSize );
        else
            Debug.LogWarning( "IF apenas dummy, remover e deixar o assert" );
    }
    
    /// <summary>
    /// Popping from an unknown path creates a pool of size 1 first, so any path under
    /// Resources/Poolables works without setup.
    /// </summary>
    public GameObject Pop(string resourcePath)
    {
        if ( !mPools.ContainsKey( GetPoolName( resourcePath ) ) )
			CreatePool( resourcePath, 1 );
		
        return mPools[ GetPoolName( resourcePath ) ].Pop( );
    }

	string GetPoolName( string resourcePath ) 
	{
		return POOL_NAME_PREFIX + resourcePath;
	}
	
	public class PoolElementActionFinishedEventArgs : EventArgs
    {
        public PoolElementActionFinishedEventArgs  ( ) { }
    }
}
