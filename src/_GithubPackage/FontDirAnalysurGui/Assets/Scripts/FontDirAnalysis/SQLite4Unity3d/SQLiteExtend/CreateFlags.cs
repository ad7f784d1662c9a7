using System;

namespace SQLite4Unity3d
{

	[Flags]
	public enum CreateFlags
	{
		/// <summary>
		/// Bit flags: AllImplicit equals ImplicitPK | ImplicitIndex, and AutoIncPK is a separate
		/// bit.
		/// </summary>
		None			= 0x000,
		ImplicitPK		= 0x001,	// create a primary key for field called 'Id'
									// (Orm.ImplicitPkName)
		ImplicitIndex	= 0x002,	// create an index for fields ending in 'Id'
									// (Orm.ImplicitIndexSuffix)

		AllImplicit		= 0x003,	// do both above

		AutoIncPK		= 0x004     // force PK field to be auto inc
	}
}
