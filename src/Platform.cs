/*
 * A platform's value picks both its material and its role: 0 is lose, 1 safe, 2 warning. SplitMesh
 * is a coroutine that shatters the platform into separately simulated triangles, slows time
 * briefly, then hides the platform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    public int value;
    public GameObject bonus;

    public void SetValue(int _value){
         value = _value;

        // Values other than 0, 1 and 2 are stored but keep the current material.
        if(value == 0)
        {
            GetComponent<Renderer>().material = ColorHelper.Instance.material0;
        }
        else if(value == 1)
        {
            GetComponent<Renderer>().material = ColorHelper.Instance.material1;
        }else if (value == 2)
        {
            GetComponent<Renderer>().material = ColorHelper.Instance.material2;
        }
    }

    public bool IsLosePlatform()
    {
        if (value == 0)
            return true;
        else
            return false;
    }

    public bool IsWarningPlatform()
    {
        if (value == 2)
            return true;
        else
            return false;
    }

    public IEnumerator SplitMesh()
    {
        var filter = GetComponent<MeshFilter>();
        var renderer = GetComponent<MeshRenderer>();

        var mesh = filter.mesh;
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Vector2[] uvs = mesh.uv;

        for (int submesh = 0; submesh < mesh.subMeshCount; submesh++)
        {
            int[] indices = mesh.GetTriangles(submesh);

            // Every three indices form one triangle, copied into its own three-vertex mesh.
            for (int index = 0; index < indices.Length; index +=3)
            {
                Vector3[] new_vertices = new Vector3[3];
                Vector3[] new_normals = new Vector3[3];
                Vector2[] new_uvs = new Vector2[3];
                for (int i = 0; i < 3; i++)
                {
                    int ind = indices[index + i];
                    new_vertices[i] = vertices[ind];
                    new_uvs[i] = uvs[ind];
                    new_normals[i] = normals[ind];
                }
                Mesh new_mesh = new Mesh();
                new_mesh.vertices = new_vertices;
                new_mesh.normals = new_normals;
                new_mesh.uv = new_uvs;
                // Listing the triangle in both windings makes it visible from either side.
                new_mesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };


                GameObject go = new GameObject("Triangle " + (index/3));
                go.transform.position = transform.position;
                go.transform.rotation = transform.rotation;
                // Each piece keeps the material of the submesh it came from.
                go.AddComponent<MeshRenderer>().material = renderer.materials[submesh];

                go.AddComponent<MeshFilter>().mesh = new_mesh;
                go.AddComponent<BoxCollider>();

                go.AddComponent<Rigidbody>().AddExplosionForce(100f, transform.position, 30f);
                // Pieces last between 5 and 10 seconds.
                Destroy(go, 5f + Random.Range(0f, 5f));

            }
        }

        renderer.enabled = false;
        // WaitForSeconds runs on scaled time, so the 0.8 s wait takes about 4 real seconds at a
        // 0.2 time scale.
        Time.timeScale = 0.2f;

        yield return new WaitForSeconds(0.8f);

        Time.timeScale = 1f;
        // Time scale is restored before hiding; the coroutine runs only if started with
        // StartCoroutine.
        gameObject.SetActive(false);
        
    }
}   
