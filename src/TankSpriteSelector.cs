/*
 * Per-player tank picker with three states: DISABLED, ACTIVE after a submit press, and CONFIRMED
 * after another; cancel steps back one state. While ACTIVE, horizontal input cycles through
 * sprites not confirmed by other players. Confirming stores the choice in PlayerSelectManager in
 * the slot given by Controlling's numeric value. The Animator receives Activated, Confirmed and
 * Squish so the visuals follow the state, and PlayerSelectTransition reads Active and Confirmed to
 * decide whether the game may start.
 */
using UnityEngine;
using UnityEngine.UI;
using TeamUtility.IO;

[RequireComponent(typeof(Animator))]
public class TankSpriteSelector : MonoBehaviour
{
    [SerializeField]
    private Image TankGraphic;

    private int TankGraphicID;

    public bool Active
    {
        get
        {
            return _State == SelectState.ACTIVE || _State == SelectState.CONFIRMED;
        }
    }

    public bool Confirmed
    {
        get
        {
            return _State == SelectState.CONFIRMED;
        }
    }

    private enum SelectState
    {
        DISABLED,
        ACTIVE,
        CONFIRMED
    }

    private SelectState _State = SelectState.DISABLED;
    public PlayerID Controlling;
    /// <summary>
    /// Latches a horizontal push so that holding it moves only one step; the latch clears once
    /// input falls back under 0.75.
    /// </summary>
    private bool UsedInput = false;

    private Animator Anim;
    void Start()
    {
        Anim = GetComponent<Animator>();
    }

    void Update()
    {
        PlayerSelectManager pm = PlayerSelectManager.instance;

        bool cancel = InputManager.GetButtonDown("Cancel", Controlling) || InputManager.GetButtonDown("Cancel Joystick", Controlling);
        bool confirm = InputManager.GetButtonDown("Submit", Controlling) || InputManager.GetButtonDown("Submit Joystick", Controlling);
        if (_State == SelectState.CONFIRMED)
        {
            if (cancel)
            {
                Deconfirm();
            }
        }
        else if (_State == SelectState.ACTIVE)
        {
            // Keyboard and joystick values are added, so either device can push past the
            // threshold.
            float horiz = InputManager.GetAxisRaw("Horizontal", Controlling) + InputManager.GetAxisRaw("Horizontal Joystick", Controlling);
            // Sprite changes are blocked while layer 1 of the Animator is in the Squish state.
            bool squished = Anim.GetCurrentAnimatorStateInfo(1).nameHash == Animator.StringToHash("Squish.Squish");

            // This player's own slot is -1 while ACTIVE, so this fires only when another player
            // has confirmed the shown sprite; the picker then skips forward to a free one.
            if (pm.IsSpriteSelected(TankGraphicID))
            {
                TankGraphicID = pm.GetNextSprite(TankGraphicID);
                TankGraphic.sprite = pm.TankSprites[TankGraphicID];
            }

            if (horiz > 0.75f && !squished)
            {
                if (!UsedInput)
                {
                    TankGraphicID = pm.GetNextSprite(TankGraphicID);
                    TankGraphic.sprite = pm.TankSprites[TankGraphicID];
                    Anim.SetTrigger("Squish");

                    UsedInput = true;
                }
            }
            else if (horiz < -0.75f && !squished)
            {
                if (!UsedInput)
                {
                    TankGraphicID = pm.GetPrevSprite(TankGraphicID);
                    TankGraphic.sprite = pm.TankSprites[TankGraphicID];
                    Anim.SetTrigger("Squish");

                    UsedInput = true;
                }
            }
            else if (Mathf.Abs(horiz) < 0.75f)
            {
                UsedInput = false;
            }

            // Confirm and cancel in the same frame confirm, as cancel is checked only without confirm.
            if (confirm)
            {
                Confirm();
            }
            else if (cancel)
            {
                Deactivate();
            }
        }
        else if (confirm)
        {
            Activate();
        }
    }

    void Confirm()
    {
        _State = SelectState.CONFIRMED;

        PlayerSelectManager pm = PlayerSelectManager.instance;

        // Controlling's numeric value is the slot index, so it must be 0 to 3 to fit the four
        // slots.
        pm.SetSpriteIDForPlayer((int)Controlling, TankGraphicID);
        Anim.SetBool("Confirmed", true);
    }

    void Deconfirm()
    {
        _State = SelectState.ACTIVE;

        PlayerSelectManager pm = PlayerSelectManager.instance;

        // Writing -1 frees the sprite for the other pickers.
        pm.SetSpriteIDForPlayer((int)Controlling, -1);
        Anim.SetBool("Confirmed", false);
    }

    void Activate()
    {
        _State = SelectState.ACTIVE;

        PlayerSelectManager pm = PlayerSelectManager.instance;

        // The new selection starts on a sprite no one has confirmed, when there is one.
        TankGraphicID = pm.GetUnusedSprite();
        TankGraphic.sprite = pm.TankSprites[TankGraphicID];

        Anim.SetBool("Activated", true);
    }

    void Deactivate()
    {
        _State = SelectState.DISABLED;

        Anim.SetBool("Activated", false);
    }
}
