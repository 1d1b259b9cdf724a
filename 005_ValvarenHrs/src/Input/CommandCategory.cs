/*
 * Holds a category name, set once at construction and read-only afterwards.
 */
namespace Valvaren.Hrs.Input
{
	public class CommandCategory
	{
		private string _name;
		public CommandCategory(string name)
		{
			_name = name;
		}
		public string Name
		{
			get { return _name; }
		}
	}
}
