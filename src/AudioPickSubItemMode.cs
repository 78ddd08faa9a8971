/*
 * Serializable enum listing eight ways to pick sub-items, from random and sequence to simultaneous
 * play.
 */
using System;

[Serializable]
public enum AudioPickSubItemMode {
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously,
	StartLoopSequenceWithFirst
}
