/*
 * Empty exception type deriving from Exception, adding no members or constructors of its own.
 */
using System;

namespace MILATOR.Wordwall.Application
{
	public class UserCancelledException : Exception
	{
	}
}
