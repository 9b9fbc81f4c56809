/*
 * Declares two pool growth modes, INCREMENT and DOUBLE.
 */
using UnityEngine;

namespace SG {
	public enum PoolInflationType {
		INCREMENT,
		DOUBLE
	}
}
