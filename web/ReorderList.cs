/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Web.UI;

public class ReorderList
{
	public ReorderList()
	{
	}

}
