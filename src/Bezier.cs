/*
 * Evaluates a Bezier curve of any degree at parameter l, weighting each control point by its
 * Bernstein term with binomial coefficients from one row of Pascal's triangle.
 */
using UnityEngine;

public static class Bezier
{

    public static Vector2 xCurve(float l, Vector2[]vectorArray)
        {

           int verticesCount = vectorArray.Length;
            float[] binomialKoef = Binomial(verticesCount);
            
            float newX = 0;
            float newY = 0;
            for (int i = 0; i < verticesCount; i += 1)
            {
                // Term i is C(n-1,i)(1-l)^(n-1-i)l^i; three points at l=0.5 give weights 0.25,
                // 0.5, 0.25, and an empty array returns (0,0).
                newX += vectorArray[i].x * Mathf.Pow(1 - l, verticesCount - i - 1) * Mathf.Pow(l, i) * binomialKoef[i];
                newY += vectorArray[i].y * Mathf.Pow(1 - l, verticesCount - i - 1) * Mathf.Pow(l, i) * binomialKoef[i];
            }           
            return new Vector2(newX, newY);
        }
	
	 private static float[] Binomial(int n)
        {
            float[] array = new float[n];
            for (int k = n-1, i = 0; i <= k; ++i)
            {
                float binomialBase = 1;
                for (int num = 1; num <= i; ++num)
                {
                    // Builds C(k,i) multiplicatively; n=3 gives k=2 and the row [1,2,1].
                    binomialBase = binomialBase * (1f + k - num) / num;
                }   
                array[i] = binomialBase;
            }
            return array;
        }
}
