/*
 * Declares an empty internal Japanese class, the source type desc.SetLanguage uses when the system
 * language is Japanese.
 */
namespace Multilingual
{
	internal class Japanese
	{
	}
}
