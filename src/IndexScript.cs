/*
 * Plain data holders: Index wraps one int, and IndexScript exposes piece indices, placement and
 * base pose.
 */
using UnityEngine;

public class Index
{
    int _idx;

    public int Idx { get { return _idx; } set { _idx = value; } }
}

public class IndexScript : MonoBehaviour
{
    public int pieceIdx;
    public int pieceIdxInArr;
    public bool isPlaced;

    public float baseZPos;
    public Quaternion baseRotation;

}
