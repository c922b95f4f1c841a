// Stand-in for the PlayMaker plug-in (Hutong Games): FsmStateAction, the base of the game's custom actions,
// and the ActionCategory attribute they carry. PlayMakerFSM (PlayMakerFSM.cs) runs them.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		readonly string category;

		public ActionCategoryAttribute(string category)
		{
			this.category = category;
		}
	}

	public abstract class FsmStateAction
	{
		/// <summary>True once the action has called Finish since its state was last entered.</summary>
		internal bool Finished { get; set; }

		public virtual void OnEnter() { }

		/// <summary>Called every frame while the action's state is active and the action has not finished.</summary>
		public virtual void OnUpdate() { }

		/// <summary>Called when the action's state is left, finished or not.</summary>
		public virtual void OnExit() { }

		public void Finish()
		{
			Finished = true;
		}
	}
}
