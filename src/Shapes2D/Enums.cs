/*
 * Declares the shape, fill, polygon preset and gradient options, each with explicit integer values
 * starting at 0.
 */
namespace Shapes2D {
	public enum ShapeType {
		Ellipse = 0,
		Polygon = 1,
		Rectangle = 2,
		Triangle = 3,
		Path = 4
	}

	public enum FillType {
		
		None = 0,
		MatchOutlineColor = 1,
		SolidColor = 2,
		Gradient = 3,
		Grid = 4,
		CheckerBoard = 5,
		Stripes = 6,
	    Texture = 7,
	}

	/// <summary>
	/// Custom is 0, and the named presets follow in ascending values.
	/// </summary>
	public enum PolygonPreset {
		Custom = 0,
		Triangle = 1,
		Diamond = 2,
		Pentagon = 3,
		Hexagon = 4,
		Heptagon = 5,
		Octagon = 6,
		Nonagon = 7,
		Decagon = 8,
		Hendecagon = 9,
		Dodecagon = 10,
		Star = 11,
	    Arrow = 12,
	}

	public enum GradientType {
		Linear = 0,
		Cylindrical = 1,
		Radial = 2
	}

	public enum GradientAxis {
		Horizontal = 0,
		Vertical = 1,
	}
}
