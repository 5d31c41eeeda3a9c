/*
 * Combinable bit flags, each member occupying its own bit.
 */
using System;
using GallaRen;

namespace GallaRen.Install
{
	[Flags]
	public enum SLGP_FLAGS
	{
		SLGP_SHORTPATH = 0x1,
		SLGP_UNCPRIORITY = 0x2,
		SLGP_RAWPATH = 0x4
	}
}
