/*
 * An OnlineAccount subclass that overrides nothing, so every base default applies.
 */
using UnityEngine;

public class OnlineAccount_GameCenter : OnlineAccount
{
}
