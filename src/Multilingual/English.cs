/*
 * Declares an empty internal English class, the source type desc.SetLanguage uses for every
 * non-Japanese language.
 */
namespace Multilingual
{
	internal class English
	{
	}
}
