/*
 * A map base component holding its id and a list of other base handlers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem
{
	public class MapBaseHandler : MonoBehaviour
	{
		public int id;
		public List<MapBaseHandler> target = new List<MapBaseHandler>();
	}
}
