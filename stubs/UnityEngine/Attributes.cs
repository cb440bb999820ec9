// Stand-in for the Unity engine: the inspector attributes the game's scripts carry. They only mark members.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute {}
}
