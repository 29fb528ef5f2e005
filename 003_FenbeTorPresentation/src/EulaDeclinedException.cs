using System;

namespace FenbeTor.Presentation
{
	/// <summary>
	/// Indicates that the user didn't accept the EULA.
	/// </summary>
	public class EulaDeclinedException: ApplicationException
	{
		/// <summary>
		/// Default constructor. Generates default message. 
		/// </summary>
		public EulaDeclinedException(  ) 
            : base( "User didn't accept EULA." )
		{
		}
	}
}
