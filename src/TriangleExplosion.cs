/*
 * Coroutine that hides an object's mesh and replaces it with one new object per triangle. The
 * pieces fly outward for one second of game time and are then removed, optionally along with the
 * original. Each piece takes the original's position and rotation, so its vertices start where
 * they were drawn. It then moves along the rotated direction of its triangle's vertex sum at a
 * random 2 to 4 units a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriangleExplosion : MonoBehaviour
{
    private const float FlyingTime = 1f;
    private const float FlyingSpeed = 4f;

    public IEnumerator SplitMesh(bool destroy)
    {
        GetComponent<Renderer>().enabled = false;

        var mesh = GetComponent<MeshFilter>().mesh;
        var vertices = mesh.vertices;
        var triangles = mesh.triangles;
        var pieces = new List<Transform>();
        var velocities = new List<Vector3>();
        for (int i = 0; i < triangles.Length; i += 3)
        {
            var triangle = new[] { vertices[triangles[i]], vertices[triangles[i + 1]], vertices[triangles[i + 2]] };
            var piece = new GameObject("Triangle");
            piece.AddComponent<MeshFilter>().mesh = new Mesh { vertices = triangle, triangles = new[] { 0, 1, 2 } };
            piece.AddComponent<MeshRenderer>();
            piece.transform.position = transform.position;
            piece.transform.rotation = transform.rotation;
            pieces.Add(piece.transform);
            // The vertex sum points from the mesh's local origin toward the triangle's middle.
            velocities.Add(transform.rotation * (triangle[0] + triangle[1] + triangle[2]).normalized * Random.Range(FlyingSpeed / 2, FlyingSpeed));
        }

        for (float time = 0f; time < FlyingTime; time += Time.deltaTime)
        {
            for (int i = 0; i < pieces.Count; i++)
                pieces[i].position += velocities[i] * Time.deltaTime;
            yield return null;
        }

        foreach (var piece in pieces)
            Destroy(piece.gameObject);
        if (destroy)
            Destroy(gameObject);
    }
}
