/*
 * Caches the MeshFilter from the same GameObject in Awake, and holds mesh buffers for subclasses
 * to fill.
 */
using UnityEngine;

public abstract class DrawMeshBase : MonoBehaviour
{
	private void Awake()
	{
		this.targetFilter = base.GetComponent<MeshFilter>();
	}

	protected abstract void DrawMesh();

	protected MeshFilter targetFilter;

	protected Mesh mesh;

	protected int[] tris;

	protected Vector2[] uvs;

	protected Vector3[] normals;
}
