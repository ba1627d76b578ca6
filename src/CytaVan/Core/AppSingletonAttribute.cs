/*
 * Defines an attribute class with no members of its own.
 */
using System;

namespace CytaVan.Core
{
	public class AppSingletonAttribute : Attribute
	{
	}
}
