/*
 * Holds a 2D segment and its unit normal, used for reflecting. The normal is the segment direction
 * turned 90° counterclockwise: (0,0)→(1,0) gives (0,1).
 */
using UnityEngine;

public class B2_Line {
	public Vector2 m_vStartPoint;
	public Vector2 m_vEndPoint;
	
	public Vector2 m_vNorLine;
	
	public B2_Line(Vector2 _start, Vector2 _end)
	{
		m_vStartPoint = _start;
		m_vEndPoint = _end;

		Vector3 _v1 = new Vector3(_end.x,_end.y,1f) - 
					new Vector3(_start.x,_start.y,0f);
		Vector3 _v2 = new Vector3(_end.x,_end.y,-1f) - 
					new Vector3(_start.x,_start.y,0f);

		Vector3 norVec = Vector3.Cross(_v1.normalized,_v2.normalized);
		m_vNorLine =new Vector2(norVec.x,norVec.y).normalized;
	}

	public static B2_Line CreateLine(Vector2 _start, Vector2 _end)
	{
		return new B2_Line(_start, _end);
	}

}
