using System;

namespace SQLite4Unity3d
{
	// Open flags for Open* calls, can be combinated.
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly = 0x00000001, // Open database as read-only.
		ReadWrite = 0x00000002, // Open database as read-write.
		Create = 0x00000004, // Create the database if it doesn't exist. Can only be used in conjunction with ReadWrite.
		/// <summary>
		/// NoMutex and FullMutex select opposite threading modes, so set at most one.
		/// </summary>
		NoMutex = 0x00008000, // Open database with Multi-thread threading mode, where SQLite engine may use multiple threads as long as no two threads use the same database connection at same time.
		FullMutex = 0x00010000, // Open database with serialized threading mode, safe for threads to share same database connection at same time.
		SharedCache = 0x00020000, // Open database with shared cached.
		PrivateCache = 0x00040000, // Open database with private cache.

		/// <summary>
		/// The Protection values share bits: 0x00300000 is 0x00100000 | 0x00200000. Treat them as
		/// one choice, not flags to combine.
		/// </summary>
		ProtectionComplete = 0x00100000, // iOS only: Set file protection on database file to NSFileProtectionComplete
		ProtectionCompleteUnlessOpen = 0x00200000, // iOS only: Set file protection on database file to NSFileProtectionCompleteUnlessOpen
		ProtectionCompleteUntilFirstUserAuthentication = 0x00300000, // iOS only: Set file protection on database file to NSFileProtectionCompleteUntilFirstUserAuthentication
		ProtectionNone = 0x00400000, // iOS only: Set file protection on database file to NSFileProtectionNone.
	}
}
