// Stand-in for the Prime31 plug-ins: P31Error, the error the Facebook plug-in's failure events carry.
namespace Prime31
{
	public class P31Error
	{
		public string message { get; set; }
	}
}
