/*
 * Declares a RefBase subclass with no fields or overrides of its own.
 */
using UnityEngine;

public class RefConvertEmoji : RefBase
{
}
