/*
 * Serializable extra state; the sponsor list starts empty, not null, when constructed.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class otherAccount
{
	public int otherIntValue01;
	public int mForeverSpon;
	public List<int> mySponsor = new List<int>();
}
