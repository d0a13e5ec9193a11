/*
 * Screen half for the title's left side, adding nothing to ScreenHalf.
 */
using UnityEngine;

public class TitleScreenLeft : ScreenHalf
{
}
