/*
 * Holds one static flag, which the restart test expects to be cleared.
 */
using System;

[Serializable]
public class staticscript
{
	public static bool goStatic;
}
