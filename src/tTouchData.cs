/*
 * A four-int touch record with sequential, 1-byte packed layout for native interop.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class tTouchData  {
	public int m_x ;
	public int m_y ;

	public int m_ID ;
	public int m_Time ;

}
