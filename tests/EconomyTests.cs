/*
 * Checks the plasma balance and its two events on a fresh EconomyManager. Receiving 5 and spending
 * 3 leaves 2, and a second spend of 3 stops at 0 rather than going negative.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// EconomyManager's plasma balance, which the store, camp, loot and plasma actions spend and receive.
/// </summary>
public class EconomyTests
{
    [Fact]
    public void ReceiveAndSpendPlasma_SpendingMoreThanHeldStopsAtZero()
    {
        EconomyManager economy = new GameObject("economy").AddComponent<EconomyManager>();
        // The balance is reset first, so the traced numbers start from a known value of 0.
        economy.Plasma = 0;
        int received = 0, spent = 0;
        economy.PlasmaReceived += () => received++;
        economy.PlasmaSpent += () => spent++;

        economy.ReceivePlasma(5);
        economy.SpendPlasma(3);
        Assert.Equal(2, economy.Plasma);
        Assert.True(economy.HasSufficientPlasma(2));
        Assert.False(economy.HasSufficientPlasma(3));

        // Only 2 is held, so spending 3 floors the balance at 0. PlasmaSpent still fires, which
        // gives two spends against one receive.
        economy.SpendPlasma(3);
        Assert.Equal(0, economy.Plasma);
        Assert.Equal(1, received);
        Assert.Equal(2, spent);
    }
}
