/*
 * Plain data for a part: its image, size, modules, tick rate, and named states that each hold
 * frame rectangles and collision values.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FileTypes {
	public class PartFile {
		public struct State {
			public Rectangle[] frames;
			public int[] collision;
		}
		public Vector2 size; // x = w, y = h
		public string image;
		public string defaultState = "default";
		public bool fillBG;

		public int ticksPerFrame;
		public Dictionary<string, State> states;

		public string[] modules;
	}
}
