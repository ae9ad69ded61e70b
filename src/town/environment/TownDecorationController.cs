/*
 * Shows this object only if the user's town decorations contain decorationID, and hides it
 * otherwise.
 */
using System.Linq;
using drataVio.models.profiles;

namespace town.environment
{
	public class TownDecorationController : ATownDecoration
	{
		public int decorationID;
		
		public override void MaybeShow(IUserProfileable user)
		{
			var show = user.townDecorations.Contains(decorationID);
			gameObject.SetActive(show);
		}
	}
}
