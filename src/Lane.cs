/*
 * Maps a unit's slot index to a lane number, and a lane number to a screen position, using fixed
 * tables chosen by how many units (1 to 7) are placed. GetLane and GetTutorialLane pick the row
 * for unitMax and then the index-th entry. GetLanePos turns that lane into a Vector3. SetPosList
 * rewrites the static X coordinates that every caller shares, and GetLanePosXList reads them back.
 */
using UnityEngine;

public static class Lane
{
    /// <summary>
    /// Row unitMax-1 lists the lanes used when unitMax units are placed, e.g. 3 units use lanes 2,
    /// 3 and 4.
    /// </summary>
    private static int[][]    laneTypeArray = new int[][]
    {
        new int[] { 3 },
        new int[] { 3, 4 },
        new int[] { 2, 3, 4 },
        new int[] { 1, 2, 3, 4 },
        new int[] { 1, 2, 3, 4, 5 },
        new int[] { 0, 1, 2, 3, 4, 5 },
        new int[] { 0, 1, 2, 3, 4, 5, 6 },
    };
	
    /// <summary>
    /// Matches laneTypeArray except the two-unit row, which gives lane 3 then lane 2.
    /// </summary>
    private static int[][]    laneTutorialTypeArray = new int[][]
    {
        new int[] { 3 },
        new int[] { 3, 2 },
        new int[] { 2, 3, 4 },
        new int[] { 1, 2, 3, 4 },
        new int[] { 1, 2, 3, 4, 5 },
        new int[] { 0, 1, 2, 3, 4, 5 },
        new int[] { 0, 1, 2, 3, 4, 5, 6 },
    };

    /// <summary>
    /// Indexed by lane 0 to 6; X alternates between two columns, Y rises by 30 and Z by 1 per lane.
    /// </summary>
    private static Vector3[]   lanePosArray = new Vector3[]
	{
		new Vector3( -120f, -107f, -6f ),
		new Vector3( -40f, -77f, -5f ),
		new Vector3( -120f, -47f, -4f ),
		new Vector3( -40f, -17f, -3f ),
		new Vector3( -120f, 13f, -2f ),
		new Vector3( -40f, 43f, -1f ),
		new Vector3( -120f, 73f, 0f ),
	};

    public static int GetLane( int index, int unitMax )
    {
		int lane = 0;
		
		int[] laneTypeList = GetLaneType( unitMax );
		
		// Row unitMax-1 holds unitMax entries, so index must be 0 to unitMax-1.
		lane = laneTypeList[ index ];
		
		return lane;
    }

    public static int GetTutorialLane( int index, int unitMax )
    {
		int lane = 0;
		
		int[] laneTypeList = GetTutorialLaneType( unitMax );
		
		lane = laneTypeList[ index ];
		
		return lane;
    }
	
    public static int[] GetLaneType( int unitMax )
    {
		// unitMax must be 1 to 7, or the array index throws.
		int[] list = Lane.laneTypeArray[ (unitMax - 1) ];
		
		return list;
    }
	
    public static Vector3 GetLanePos( int index )
    {
		Vector3 pos = Vector3.zero;
		
		pos = Lane.lanePosArray[ index ];
		
		return pos;
    }

    public static int GetLanePet( int unitMax )
    {
		int lane = 0;
		
		int[] list  = Lane.laneTypeArray[ (unitMax -1) ];
		int length = list.Length;
		
		// Last entry of the row, e.g. unitMax 4 gives lane 4 and unitMax 7 gives lane 6.
		lane = list[ length - 1 ];
		
		return lane;
    }
	
    public static int[] GetTutorialLaneType( int unitMax )
    {
		int[] list = Lane.laneTutorialTypeArray[ (unitMax - 1) ];
		
		return list;
    }
	
    public static System.Collections.Generic.List<float> GetLanePosXList()
    {
		System.Collections.Generic.List<float> list = new System.Collections.Generic.List<float>();
		
		for( int i = 0; i < Lane.lanePosArray.Length; ++i )
		{
			list.Add( Lane.lanePosArray[i].x );
		}
		
		return list;
    }
	
    public static void SetPosList( System.Collections.Generic.List<float> posX )
    {
		for( int i = 0; i < Lane.lanePosArray.Length; ++i )
		{
			Vector3 pos = Lane.lanePosArray[i];
			// posX needs at least seven entries; only X is replaced, while Y and Z keep their
			// table values.
			Lane.lanePosArray[i] = new Vector3( posX[i], pos.y, pos.z);
		}
    }
}
