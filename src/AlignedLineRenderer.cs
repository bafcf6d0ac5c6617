/*
 * Draws a polyline as a mesh of one quad per segment, using Graphics.DrawMesh every LateUpdate. It
 * does not use Unity's LineRenderer. Callers edit Points, colours and widths through the setters,
 * which never rebuild anything themselves. The mesh is rebuilt only when IsChanged sees a camera
 * rotation change (UpdateOnCamera) or a checksum change (UpdateOnChange). Billboarding turns each
 * quad toward the camera; otherwise quads lie flat around the `up` vector.
 */
using UnityEngine;

public class AlignedLineRenderer : MonoBehaviour
{
	public bool Billboarding;
	public bool UpdateOnCamera;
	public bool UpdateOnChange;

	public Material lineMaterial;

	public Vector3[] Points;
	public Vector3 up = Vector3.up;

	public Color startColor = Color.white;
	public Color endColor = Color.white;

	public float startWidth = 1f;
	public float endWidth = 1f;

	private Camera cam;
	private Quaternion camRotHistory;
	private float checkSumHistory;
	private Mesh ml;

	#region INITIALIZE

	void Awake()
	{
		cam = Camera.main;

		// Points starts empty, so the first Build leaves an empty mesh that draws nothing.
		Points = new Vector3[0];
		Build();
	}

	void LateUpdate()
	{
		// IsChanged and billboarded quads both read cam, so without a camera nothing is built or
		// drawn.
		if (cam == null)
		{
			return;
		}

		if (IsChanged())
		{
			Build();
		}

		Draw();
	}

	#endregion

	#region INTERFACE

	public void SetCam(Camera camera)
	{
		cam = camera;
	}

	public void SetPosition(int index, Vector3 position)
	{
		Points[index] = position;
	}

	public void SetColors(Color start, Color end)
	{
		startColor = start;
		endColor = end;
	}

	public void SetWidth(float start, float end)
	{
		startWidth = start;
		endWidth = end;
	}

	/// <summary>
	/// The first min(old, new) points are kept, and any added slots start at Vector3.zero until
	/// SetPosition fills them.
	/// </summary>
	public void SetVertexCount(int count)
	{
		int originalCount = Points.Length;
		Vector3[] newPoints = new Vector3[count];

		if (originalCount > 0)
		{
			if (originalCount > count)
			{
				for (int i = 0; i < count; i++)
				{
					newPoints[i] = Points[i];
				}
			}
			else
			{
				for (int i = 0; i < originalCount; i++)
				{
					newPoints[i] = Points[i];
				}
			}
		}

		Points = newPoints;
	}

	#endregion

	#region LINE

	private void Build()
	{
		// A new mesh on every build, the old one destroyed; with fewer than two points it stays
		// empty and draws nothing.
		if (ml != null)
		{
			Destroy(ml);
		}
		ml = new Mesh();

		DrawLine();
	}

	/// <summary>
	/// Each of the count-1 segments adds 4 vertices and 6 indices, forming triangles (0,1,2) and
	/// (1,3,2). For example, 5 points give 4 quads, 16 vertices and 24 indices.
	/// </summary>
	private void DrawLine()
	{
		int count = Points.Length;

		if (count >= 2)
		{
			Vector3 prevL = Vector3.zero;

			int maxQuad = count - 1;
			var v = new Vector3[maxQuad * 4];
			var uv = new Vector2[maxQuad * 4];
			var tr = new int[maxQuad * 6];
			var nextQuad = 1;
			var uvPos = 0;
			var trPos = 0;
			var vPos = 0;

			while (nextQuad < count)
			{
				var quad = MakeQuad(Points[nextQuad - 1], Points[nextQuad], ref prevL, nextQuad, count);

				// UVs are inset slightly from 0 and 1 on every quad.
				uv[uvPos] = new Vector2(0.001f, 0.001f);
				uv[uvPos + 1] = new Vector2(0.001f, 0.999f);
				uv[uvPos + 2] = new Vector2(0.999f, 0.001f);
				uv[uvPos + 3] = new Vector2(0.999f, 0.999f);

				v[vPos] = quad[0];
				v[vPos + 1] = quad[1];
				v[vPos + 2] = quad[2];
				v[vPos + 3] = quad[3];

				tr[trPos] = vPos;
				tr[trPos + 1] = vPos + 1;
				tr[trPos + 2] = vPos + 2;
				tr[trPos + 3] = vPos + 1;
				tr[trPos + 4] = vPos + 3;
				tr[trPos + 5] = vPos + 2;

				nextQuad++;
				uvPos += 4;
				vPos += 4;
				trPos += 6;
			}

			ml.vertices = v;
			ml.uv = uv;
			ml.triangles = tr;

			ml.RecalculateBounds();

			ApplyColors();
		}
	}

	private void Draw()
	{
		Graphics.DrawMesh(ml, transform.localToWorldMatrix, lineMaterial, 0);
	}

	#endregion

	#region HELPERS

	/// <summary>
	/// Sums every coordinate, both colours and both widths into one float that serves as a change
	/// signature.
	/// </summary>
	private float CountCheckSum()
	{
		int count = Points.Length;
		float sum = 0;

		for (int i = 0; i < count; i++)
		{
			sum += (Points[i].x + Points[i].y + Points[i].z);
		}

		sum += startColor.r + startColor.g + startColor.b + startColor.a;
		sum += endColor.r + endColor.g + endColor.b + endColor.a;
		sum += startWidth;
		sum += endWidth;

		return sum;
	}

	private bool IsChanged()
	{
		bool change = false;

		if (UpdateOnCamera)
		{
			if (cam.transform.rotation != camRotHistory)
			{
				change = true;
			}
		}
		// The rotation is stored on every call, so the next frame compares against this frame
		// whatever UpdateOnCamera is set to.
		camRotHistory = cam.transform.rotation;

		if (UpdateOnChange)
		{
			float count = CountCheckSum();

			if (count != checkSumHistory)
			{
				change = true;
			}

			checkSumHistory = count;
		}

		return change;
	}

	/// <summary>
	/// The side vector l is perpendicular to the segment and to either the camera's forward or
	/// `up`. The start edge reuses prevL, the previous segment's side, so neighbouring quads share
	/// an edge. Widths are lerped at (i-1)/length and i/length and then halved, and vertices are
	/// converted to local space because Draw applies localToWorldMatrix.
	/// </summary>
	private Vector3[] MakeQuad(Vector3 s, Vector3 e, ref Vector3 prevL, int i, int length)
	{
		Vector3[] q = new Vector3[4];

		Vector3 l;

		if (Billboarding)
		{
			l = Vector3.Cross(cam.transform.forward, e - s);
		}
		else
		{
			Vector3 u = up;
			l = Vector3.Cross(u, e - s);
		}

		l.Normalize();

		if (prevL == Vector3.zero)
		{
			prevL = l;
		}

		float sw = Mathf.Lerp(startWidth, endWidth, (float)(i - 1) / (float)length) / 2;
		float ew = Mathf.Lerp(startWidth, endWidth, (float)i / (float)length) / 2;

		q[0] = transform.InverseTransformPoint(s + prevL * sw);
		q[1] = transform.InverseTransformPoint(s + prevL * -sw);

		q[2] = transform.InverseTransformPoint(e + l * ew);
		q[3] = transform.InverseTransformPoint(e + l * -ew);

		prevL = l;

		return q;
	}

	/// <summary>
	/// Colour steps once per quad. For 8 vertices, vertices 0–1 use t=0, vertices 2–5 use t=0.5 and
	/// vertices 6–7 use t=1, so each quad's start pair matches the previous quad's end pair.
	/// </summary>
	private void ApplyColors()
	{
		int nv = ml.vertexCount;
		Color[] c = new Color[nv];
		int cnt = 0;
		float barCounter = 0f;

		while (cnt < nv)
		{
			c[cnt] = Color.Lerp(startColor, endColor, barCounter / nv);

			cnt++;

			if (cnt > 1 && (cnt - 2) % 4 == 0)
			{
				barCounter += 4;
			}
		}

		ml.colors = c;
	}

	#endregion
}
