using UnityEngine;
 
public class Utils : MonoBehaviour
{
	
    public static bool CompareVectors(Vector3 a, Vector3 b, float angleError)
    {
        Debug.Log(a.magnitude+"  "+b.magnitude);
        // Vectors of different lengths are never equal; for equal lengths the angle decides.
        if (!Mathf.Approximately(a.magnitude, b.magnitude) ) return false;
        // The cosine turns the allowed angle into a dot-product threshold; for example 10 degrees
        // gives about 0.985.
        float minDot = Mathf.Cos( angleError*Mathf.Deg2Rad);
        float dot = Vector3.Dot(a.normalized,b.normalized);
        if (dot>=minDot) return true;
        return false;
    }
}
