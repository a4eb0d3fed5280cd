/*
 * Strongly typed list of SlidingMenuGroup objects built on CollectionBase, whose members forward
 * to the inner list and cast on read.
 */
using System;

namespace Prisaza.Controls.Menues
{
	public class SlidingMenuGroupCollection : System.Collections.CollectionBase
	{
		public SlidingMenuGroup this[int index]
		{
			get
			{ 
				return (SlidingMenuGroup) List[index];
			}
			set
			{ 
				List[index] = value;
			}
		}
		
		/// <summary>
		/// Returns the position at which the group was appended.
		/// </summary>
		public int Add(SlidingMenuGroup pSlidingMenuGroup)
		{
			return List.Add(pSlidingMenuGroup);
		}

		public void Insert(int pintIndex, SlidingMenuGroup pSlidingMenuGroup)
		{
			List.Insert(pintIndex, pSlidingMenuGroup);
		}

		public void Remove(SlidingMenuGroup pSlidingMenuGroup)
		{
			List.Remove(pSlidingMenuGroup);
		}

		/// <summary>
		/// Compares with Equals, which SlidingMenuGroup does not override, so only the same
		/// instance matches.
		/// </summary>
		public bool Contains(SlidingMenuGroup pSlidingMenuGroup)
		{
			return List.Contains(pSlidingMenuGroup);
		}
	}
}
