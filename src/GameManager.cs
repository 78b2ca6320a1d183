/*
 * Singleton that holds the current menu state. The two-argument ChangeState plays buttonClickSound
 * before it sets the state, so that source must be assigned. SubtractCoins lowers
 * UserPrefs.totalCoins by the given amount.
 */
using UnityEngine;

public class GameManager : SingeltonBase<GameManager>
{
    public enum GameState
    {
        STORE, FREECOINS, CONFIRMENGINEUPGRADE, CONFIRMSTEERINGUPGRADE, CONFIRMBRAKESUPGRADE,
        OUTOFCOINSWHEELUPGRADE, VEHICLEUNLOCK, OUTOFCOINS
    }

    public enum SoundState { BUTTONCLICKSOUND }

    public GameState currentState;
    public AudioSource buttonClickSound;

    public void ChangeState(GameState state)
    {
        currentState = state;
    }

    public void ChangeState(SoundState sound, GameState state)
    {
        buttonClickSound.Play();
        ChangeState(state);
    }

    public void SubtractCoins(int coins)
    {
        UserPrefs.totalCoins -= coins;
    }
}
