/*
 * Declares MiscManager as a MonoSingleton subclass with no members of its own.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MiscManager : MonoSingleton<MiscManager>
{

}
