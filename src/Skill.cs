/*
 * Base class for active unit skills. CanBeCast checks cooldown, music requirements and subclass
 * conditions, and shows the first failing message. BeginCasting hands the skill to the game
 * controller, and Execute runs the subclass's SpecificSkillCode, starts the cooldown and passes
 * the turn. Cooldowns count down one per Tick to zero, and the skill's card is told when it
 * becomes ready.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Skill : MonoBehaviour
{
    public int maxCooldown;
    public int cooldown;
    public bool hasNoCooldown;
    public SkillCard mySkillCard;
    public Sprite icon;
    public string properName;
    public string description;
    public GameController gameController;
    public Unit owner;
    public bool autocast;
    public bool requiresMusic;
    public bool requiresSILENCE;

    public void Start()
    {
        // The controller is looked up in Start, so methods that use it must not run before then.
        gameController = FindObjectOfType<GameController>();
    }

    public void BeginCasting()
    {
        gameController.BeginCasting(this);
    }

    #region Virtual Methods
    public virtual List<Vector2> GetListOfTargets()
    {
        return null;
    }

    public virtual bool CanBeCast()
    {
        // Checks run in this order and stop at the first failure. A skill on cooldown shows only
        // the cooldown message even when it is also out of music.
        if(CooldownIsReady() == false)
        {
            PlayFailMessage_CooldownNotReady();
            return false;
        }

        if(owner.InMusic() == false && requiresMusic == true)
        {
            PlayFailMessage_NotInMusic();
            return false;
        }

        if(owner.InMusic() == true && requiresSILENCE == true)
        {
            PlayFailMessage_InMusic();
            return false;
        }
        
        if (OtherConditionsMet() == false)
        {
            PlayOtherCondition_FailMessage();
            return false;
        }

        return true;
    }

    /// <summary>
    /// The skill acts first, then the cooldown is filled and the song bonus applies. Only after
    /// that does the mode return to the player's turn and the turn pass.
    /// </summary>
    public virtual void Execute(Vector2 position = new Vector2())
    {
        SpecificSkillCode(position);
        if(hasNoCooldown == false)
        {
            FillCooldown();
        }
        AllNightWormBoy();

        gameController.currentMode = GameMode.playerTurn;
        gameController.ui.ShowPassiveSkills(owner);
        gameController.PassTurn();
        gameController.soundManager.PlaySound(gameController.soundManager.spell, 0.75f);
    }

    void AllNightWormBoy()
    {
        // Casting inside music during AllNightWormBoy grants happiness at (2, 5): 5 points when
        // the karaoke machine is active and 3 otherwise.
        if(owner.InMusic() && gameController.currentSong.songType == SongType.AllNightWormBoy)
        {
            if (gameController.theKaraokeMachine.GetComponent<Building>().active == true)
            {
                gameController.GainHappiness(5, new Vector2(2, 5), true);
            }
            else
            {
                gameController.GainHappiness(3, new Vector2(2, 5), false);
            }
        }
    }

    public void InitializeSkill(Unit newOwner)
    {
        owner = newOwner;

        // coolRunningShoes lowers maxCooldown by one each time InitializeSkill runs, so a
        // maxCooldown of 4 becomes 3. The skill then starts ready.
        if(owner.HasPassive(PassiveSkill.SkillType.coolRunningShoes))
        {
            maxCooldown--;
        }

        EmptyCooldown();
        SpecialInitActions();
    }

    public virtual void SpecialInitActions()
    {

    }

    public void EmptyCooldown()
    {
        cooldown = 0;
    }

    public void FillCooldown()
    {
        cooldown = maxCooldown;
    }

    public void ReduceCooldownBy(int amount)
    {
        // Clamped at zero: a cooldown of 2 reduced by 5 becomes 0, and the card is notified.
        cooldown -= amount;
        if(cooldown < 0)
        {
            cooldown = 0;
        }

        CheckIfCooldownReady();
    }

    public void CheckIfCooldownReady()
    {
        if(CooldownIsReady() == true)
        {
            if(mySkillCard != null)
            {
                mySkillCard.RefreshedMessage();
            }
        }
    }

    public void Tick()
    {
        // Only a positive cooldown counts down and notifies the card. A cooldown of 1 ticks to 0
        // and the card bounces once, while a ready skill does not bounce again on later ticks.
        if(cooldown > 0)
        {
            cooldown--;
            CheckIfCooldownReady();
        }
        if(cooldown < 0)
        {
            cooldown = 0;
        }
    }

    public bool CooldownIsReady()
    {
        // hasNoCooldown makes the skill ready whatever the counter holds.
        return cooldown == 0 || hasNoCooldown == true;
    }

    public void PlayFailMessage_NotInMusic()
    {
        gameController.ui.PlayMessage("You can only cast that one ON THE DANCE FLOOR!");
    }

    public void PlayFailMessage_InMusic()
    {
        gameController.ui.PlayMessage("It's too loud to cast that here. Move away from the speaker maybe!");
    }

    public void PlayFailMessage_CooldownNotReady()
    {
        gameController.ui.PlayMessage("Cooldown on that one's not ready yet. Wait a few turns, or pick up some soda!");
    }

    public bool HasAdjacentUnit()
    {  
        // Counts occupied adjacent squares that hold a unit other than the karaoke machine. The
        // result is true only when exactly one does, so two such neighbours also return false.
        List<Vector2> allNeighbors = gameController.map.FilterOutUnoccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false));
        if (allNeighbors.Count == 0)
        {
            return false;
        }

        int numberOfValidNeighbors = 0;
        foreach(Vector2 n in allNeighbors)
        {
            Tile t = gameController.map.GetTile(n);

            if(t.HasUnit() && t.HasKaraokeMachine() == false)
            {
                numberOfValidNeighbors++;
            }

        }

        if(numberOfValidNeighbors == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// These are overridable hooks for extra conditions, their fail message and the skill's effect.
    /// The defaults allow casting and do nothing.
    /// </summary>
    public virtual bool OtherConditionsMet()
    {
        return true;
    }

    public virtual void SpecificSkillCode(Vector2 position = new Vector2())
    {

    }

    public virtual void PlayOtherCondition_FailMessage()
    {
        
    }


    #endregion
}
