/*
 * Holds fixed per-level and per-car tables that GamePlay reads with 1-based car and level numbers
 * converted to indices.
 */
using UnityEngine;

public class TrollyManagement : MonoBehaviour
{

    /// <summary>
    /// One path per level, listing marker indices under the enemy-position parent. The first entry
    /// is the player's start and the rest are targets: one for levels 1 to 10 and two for levels 11
    /// to 20.
    /// </summary>
    public int[][] levelPath = new int[][] { new int[] { 0, 1 }, new int[] { 2, 3 }, new int[] { 4, 5 }, new int[] { 6, 7 }, new int[] { 0, 8 }, 
        new int[] { 9, 10 }, new int[] { 11, 12 }, new int[] { 6, 13 }, new int[] { 14, 15 }, new int[] { 4, 17 }, new int[] { 0, 1, 18 }, 
        new int[] { 2, 19, 20 }, new int[] { 11, 5, 21 }, new int[] { 16,22, 7 }, new int[] { 4, 23,24 }, new int[] { 27, 26, 25 }, 
        new int[] { 28, 29, 30 }, new int[] { 2, 31, 32 }, new int[] { 16, 33, 34 }, new int[] { 35, 36, 37 } };
    /// <summary>
    /// Level n uses prop prefab n - 1.
    /// </summary>
    public int[][] propsPosition = new int[][]{
        new int[]{0}
        ,
        new int[]{1}
        ,
        new int[]{2}
        ,
        new int[]{3}
        ,
        new int[]{4}
        ,
        new int[]{5}
        ,
        new int[]{6}
        ,
        new int[]{7}
        ,
        new int[]{8}
        ,
        new int[]{9}
        ,
        new int[]{10}
        ,
        new int[]{11}
        ,
        new int[]{12}
        ,
        new int[]{13}
        ,
        new int[]{14}
        ,
        new int[]{15}
        ,
        new int[]{16}
        ,
        new int[]{17}
        ,
        new int[]{18}
        ,
        new int[]{19}
    };
    /// <summary>
    /// Starting water level per car and level.
    /// </summary>
    public int[][] levelwatertarget = new int[][]{
        new int[]{100,10,10,20,10,10,10,14,10,10,10,10,10,10,10,0,0,0,0,0}//car1
        ,
        new int[]{120,100,70,50,50,40,40,40,30,30,20,20,20,20,10,10,10,0,0,0}//car2
    };
    /// <summary>
    /// Water added per pickup, per car and level.
    /// </summary>
    public int[][] levelwateradd = new int[][]{
        new int[]{100,100,50,30,20,20,20,12,20,20,20,20,10,13,10,10,10,7,7,5}//car1
        ,
        new int[]{120,100,70,50,50,40,40,40,30,30,20,20,20,20,10,10,10,0,0,0}//car2
    };
    /// <summary>
    /// Base seconds per level, the same for both cars.
    /// </summary>
    public int[][] levelTimer = new int[][]{
        new int[]{35,35,50,40,60,80,80,75,65,80,95,100,140,145,120,125,115,130,225,200}//car1
        ,
        new int[]{35,35,50,40,60,80,80,75,65,80,95,100,140,145,120,125,115,130,225,200}//car2
    };
					
    /// <summary>
    /// Arrow offset for each car, with one entry each.
    /// </summary>
    public Vector3[][] arrowDistance = new Vector3[][]{
				new Vector3[]{new Vector3(0,4,-0.6f)}//car1
				,
				new Vector3[]{new Vector3(0,4,-0.6f)}//car2
				};//use in gameplay
	public TrollyManagement()
	{
		
	}
}
