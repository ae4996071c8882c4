using UnityEngine;

/// <summary>
/// Road piece pools found by ID 1 to 7; returns null when every piece of that ID is active.
/// </summary>
public class SD_PoolManager : MonoBehaviour
{
    public static SD_PoolManager Instance;

    public GameObject[] Piece_1, Piece_2, Piece_3, Piece_4, Piece_5, Piece_6, Piece_7;
    private GameObject[] TempArray;

    private void Awake()
    {
        Instance = this;
    }

    public GameObject SpawnPiece(int ID, Vector3 Pos, Vector3 Rot)
    {
        //store reference piece array
        TempArray = (GameObject[])GetType().GetField("Piece_" + ID).GetValue(this);

        //go through all pools
        for (int i = 0; i < TempArray.Length; i++)
        {
            //if not enabled
            if (TempArray[i].activeSelf == false)
            {
                //set pos and rot
                TempArray[i].transform.position = Pos;
                // The piece stays inactive; the caller has to enable it.
                TempArray[i].transform.eulerAngles = Rot;

                //return this object for next reference (next piece variable)
                return TempArray[i];
            }
        }

        //undefined
        return null;
    }
}
