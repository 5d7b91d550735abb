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
        float ae = Mathf.Cos( angleError*Mathf.Deg2Rad);
        float aa = Vector3.Dot(a.normalized,b.normalized);
        if (aa>=ae) return true;
        return false;
    }
}
