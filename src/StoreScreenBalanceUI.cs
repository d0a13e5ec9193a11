/*
 * Empty subclass of Basic; it adds no behaviour of its own.
 */
using UnityEngine;


public class StoreScreenBalanceUI : Basic {
}
