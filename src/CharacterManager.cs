/*
 * Keeps the menu's left and right character rosters, built from the children of the two platform
 * shadow objects, and tracks which characters fill the GameController's left, right and aiPlayer
 * slots. Selection methods show one character per side and hide the rest, either cycling with
 * wrap-around or picking at random among unlocked ones. Unlock state lives in PlayerPrefs under
 * "PURCHASED" as a pipe-separated list of GameObject names, seeded on first run by
 * LoadPurchasedCharacters and read through each Character's unlocked property. Init must run
 * before any other method, since they all read the cached arrays or controller.
 */
using UnityEngine;

/// <summary>
/// Menu character select
/// </summary>
public class CharacterManager : MonoBehaviour 
{
    Character[] leftChars;
    Character[] rightChars;

    GameController controller;

    public void Init()
    {
        // The GameController must sit on the same GameObject as this component.
        controller = GetComponent<GameController>();

        //init characters====================================
        Transform leftPlatform = transform.FindChild("MainMenu/LeftPlatform/LeftShadow");
        // Each child of the shadow object must carry a Character component; array order follows
        // hierarchy order, which the next and previous cycling relies on.
        leftChars = new Character[leftPlatform.childCount];

        for (int i = 0; i < leftPlatform.childCount; i++)
        {
            leftChars[i] = leftPlatform.GetChild(i).GetComponent<Character>();
            leftChars[i].Init();
        }

        Transform rightPlatform = transform.FindChild("MainMenu/RightPlatform/RightShadow");
        rightChars = new Character[rightPlatform.childCount];

        for (int i = 0; i < rightPlatform.childCount; i++)
        {
            rightChars[i] = rightPlatform.GetChild(i).GetComponent<Character>();
            rightChars[i].Init();
        }

        // Runs last, so both rosters are already cached when the saved unlock list is seeded or
        // updated.
        LoadPurchasedCharacters();
    }

    /// <summary>
    /// Shows only the first left character, hides the rest and makes it the controller's left
    /// fighter; the roster must have at least one entry.
    /// </summary>
    public void SetLeftFirst()
    {
        Character character_01 = leftChars[0];

        // Deactivation runs after the first element is read and before it is reactivated, so it
        // ends up the only visible left character.
        DeactivateCharacters(leftChars);

        if (character_01 != null)
        {

            character_01.gameObject.SetActive(true);
        }

        controller.left = character_01;
    }



    /// <summary>
    /// Right-hand mirror of SetLeftFirst.
    /// </summary>
    public void SetRightFirst()
    {
        Character character_01 = rightChars[0];

        DeactivateCharacters(rightChars);

        if (character_01 != null)
        {

            character_01.gameObject.SetActive(true);
        }

        controller.right = character_01;
    }

    /// <summary>
    /// Picks uniformly among the unlocked left characters, shows only that one and starts its
    /// descent animation. Random.Range on ints excludes its upper bound, so with three candidates
    /// the index is 0, 1 or 2. At least one left character must be unlocked, because the index into
    /// candidates is used unchecked.
    /// </summary>
    public void SetRandomLeft()
    {
        Character ch_char = null;

        System.Collections.Generic.List<Character> candidates = new System.Collections.Generic.List<Character>();

        //set unlocked as candidates
        for (int i = 0; i < leftChars.Length; i++)
        {
            if (leftChars[i].unlocked == true)
            {
                candidates.Add(leftChars[i]);
            }
        }

        //random from unlocked
        ch_char = candidates[Random.Range(0, candidates.Count)];

        DeactivateCharacters(leftChars);

        if (ch_char != null)
        {
            ch_char.gameObject.SetActive(true);
        }

        controller.left = ch_char;

        ch_char.StartMainMenuDown();
    }

    /// <summary>
    /// Right-hand mirror of SetRandomLeft, with the same need for at least one unlocked candidate.
    /// </summary>
    public void SetRandomRight()
    {
        Character ch_char = null;

        System.Collections.Generic.List<Character> candidates = new System.Collections.Generic.List<Character>();

        //set unlocked as candidates
        for (int i = 0; i < rightChars.Length; i++)
        {
            if (rightChars[i].unlocked == true)
            {
                candidates.Add(rightChars[i]);
            }
        }

        //random from unlocked
        ch_char = candidates[Random.Range(0, candidates.Count)];

        DeactivateCharacters(rightChars);

        if (ch_char != null)
        {
            ch_char.gameObject.SetActive(true);
        }

        controller.right = ch_char;

        ch_char.StartMainMenuDown();
    }

    /// <summary>
    /// Moves the right selection one step forward with wrap-around: with four characters, index 2
    /// goes to 3 and index 3 goes back to 0. If the current right character is not in the roster,
    /// nothing changes.
    /// </summary>
    public void SetNextRight()
    {
        Character next_char = null;

        for (int i = 0; i < rightChars.Length; i++)
        {
            if (controller.right == rightChars[i])
            {
                if (i == rightChars.Length - 1)
                {
                    next_char = rightChars[0];
                }
                else
                {
                    next_char = rightChars[i + 1];
                }
            }
        }

        if (next_char != null)
        {
            // Calls SetIdle on the outgoing character once per child of its animation object
            // before hiding it.
            for (int i = 0; i < controller.right.animTriggerContoller.transform.childCount; i++)
            {
                controller.right.SetIdle();
            }

            // When the outgoing character is the AI opponent, the AI slot moves to the new
            // selection so both slots keep pointing at the same character.
            if (controller.right == controller.aiPlayer)
            {
                controller.aiPlayer = next_char;
            }

            controller.right.gameObject.SetActive(false);

            // Every child of the incoming character's animation object is deactivated before the
            // character itself is shown, so none stays active from an earlier display.
            for (int i = 0; i < next_char.animTriggerContoller.transform.childCount; i++)
            {
                next_char.animTriggerContoller.transform.GetChild(i).gameObject.SetActive(false);
            }

            next_char.gameObject.SetActive(true);
            controller.right = next_char;


            // Through Character.StartMainMenuDown this also hides the right-side button.
            controller.right.StartMainMenuDown();
        }
    }

    /// <summary>
    /// Steps the right selection backward with wrap-around: index 1 goes to 0, and index 0 goes to
    /// the last entry. Nothing changes if the current right character is not found.
    /// </summary>
    public void SetPreviousRight()
    {
        Character next_char = null;

        for (int i = 0; i < rightChars.Length; i++)
        {
            if (controller.right == rightChars[i])
            {
                if (i > 0)
                {
                    next_char = rightChars[i - 1];
                }
                else
                {
                    next_char = rightChars[rightChars.Length - 1];
                }
            }
        }

        if (next_char != null)
        {
            // Unlike the Next versions, this does not idle; the AI slot follows the selection.
            if (controller.right == controller.aiPlayer)
            {
                controller.aiPlayer = next_char;
            }

            controller.right.gameObject.SetActive(false);
            next_char.gameObject.SetActive(true);
            controller.right = next_char;

            controller.right.StartMainMenuDown();
        }
    }


    /// <summary>
    /// Left-hand mirror of SetNextRight, with the same wrap rule and the same aiPlayer hand-over.
    /// </summary>
    public void SetNextLeft()
    {
        Character next_char = null;

        for (int i = 0; i < leftChars.Length; i++)
        {
            if (controller.left == leftChars[i])
            {
                if (i == leftChars.Length - 1)
                {
                    next_char = leftChars[0];
                }
                else
                {
                    next_char = leftChars[i + 1];
                }
            }
        }
        

        if (next_char != null)
        {
            for (int i = 0; i < controller.left.animTriggerContoller.transform.childCount; i++)
            {
                controller.left.SetIdle();
            }


            if (controller.left == controller.aiPlayer)
            {
                controller.aiPlayer = next_char;
            }

            controller.left.gameObject.SetActive(false);

            for (int i = 0; i < next_char.animTriggerContoller.transform.childCount; i++)
            {
                next_char.animTriggerContoller.transform.GetChild(i).gameObject.SetActive(false);
            }

            next_char.gameObject.SetActive(true);
            controller.left = next_char;

            controller.left.StartMainMenuDown();
        }
    }

    /// <summary>
    /// Left-hand mirror of SetPreviousRight; the incoming character's animation children are left
    /// as they are.
    /// </summary>
    public void SetPreviousLeft()
    {
        Character next_char = null;

        for (int i = 0; i < leftChars.Length; i++)
        {
            if (controller.left == leftChars[i])
            {
                if (i > 0)
                {
                    next_char = leftChars[i - 1];
                }
                else
                {
                    next_char = leftChars[leftChars.Length - 1];
                }
            }
        }

        if (next_char != null)
        {
            if (controller.left == controller.aiPlayer)
            {
                controller.aiPlayer = next_char;
            }

            controller.left.gameObject.SetActive(false);
            next_char.gameObject.SetActive(true);
            controller.left = next_char;

            controller.left.StartMainMenuDown();
        }
    }

    /// <summary>
    /// Only asks the Advertisement singleton to show the rewarded unlock video for this character;
    /// no unlock state is written here.
    /// </summary>
    public void Unlock(Character character)
    {
        Singleton<Advertisement>.Instance.AdColonyShowRewardedUnlockVideo(character);
    }

    /// <summary>
    /// Exact, case-sensitive match against each pipe-separated entry: with "A|B|C|", "B" is found
    /// and "b" is not. A missing key reads as empty and returns false.
    /// </summary>
    public bool GetUnlocked(string chName)                                          //gets ch_ prefs state
    {
        string unlocked = PlayerPrefs.GetString("PURCHASED", string.Empty);
        
        if (unlocked != string.Empty)
        {
            string[] perPlayerStates = unlocked.Split('|');

            for (int i = 0; i < perPlayerStates.Length; i++)
            {
                if (perPlayerStates[i] == chName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Writes only when the stored state differs from the requested one, so repeated calls leave
    /// the list unchanged.
    /// </summary>
    public void SetUnlocked(string chName, bool unlock)                              //sets ch_ prefs state
    {
        if (GetUnlocked(chName) == true && unlock == false)                         //when we need to set char locked
        {
            string unlocked = PlayerPrefs.GetString("PURCHASED", string.Empty);

            if (unlocked != string.Empty)
            {
                string[] perPlayerStates = unlocked.Split('|');

                for (int i = 0; i < perPlayerStates.Length; i++)
                {
                    if (perPlayerStates[i] == chName)
                    {
                        // Locking blanks the slot rather than removing it: "A|B|" splits into A, B
                        // and a trailing blank, is joined back as "A||", and B no longer matches.
                        perPlayerStates[i] = string.Empty;
                    }
                }

                PlayerPrefs.SetString("PURCHASED", string.Join("|", perPlayerStates));
            }
        }

        else if (GetUnlocked(chName) == false && unlock == true)                     //when we need to set char unlocked
        {
            string unlocked = PlayerPrefs.GetString("PURCHASED", string.Empty);
            // Unlocking appends the name plus a closing pipe, so "A|" becomes "A|B|".
            unlocked += (chName + "|");
            PlayerPrefs.SetString("PURCHASED", unlocked);
        }
    }

    /// <summary>
    /// Replaces each side's select button with its ad-unlock control while the shown character is
    /// locked, and swaps them back once it is unlocked. Nothing is toggled outside the main-menu
    /// state. Both controller.left and controller.right must be set.
    /// </summary>
    public void ShowUnlockButtons()                                                         //shows lock image if needed
    {
        //left
        if (controller.left.unlocked == false)
        {
            if (controller.state == STATE.mainMenu)
            {
                controller.leftSelectButton.gameObject.SetActive(false);
                controller.charSelectionController.leftAdUnlock.SetActive(true);
            }
        }
        else
        {
            if (controller.state == STATE.mainMenu)
            {
                controller.leftSelectButton.gameObject.SetActive(true);
                controller.charSelectionController.leftAdUnlock.SetActive(false);
            }
        }

        //right
        if (controller.right.unlocked == false)
        {
            if (controller.state == STATE.mainMenu)
            {
                controller.rightSelectButton.gameObject.SetActive(false);
                controller.charSelectionController.rightAdUnlock.SetActive(true);
            }
        }
        else
        {
            if (controller.state == STATE.mainMenu)
            {
                controller.rightSelectButton.gameObject.SetActive(true);
                controller.charSelectionController.rightAdUnlock.SetActive(false);
            }
        } 
    }

    /// <summary>
    /// Hides any current fighters, then picks the left character named "Briggs" and the right one
    /// named "Bron" by GameObject name and shows them.
    /// </summary>
    public void SetFightersAtStart()
    {
            if (controller.left != null)
            {
                controller.left.gameObject.SetActive(false);
                controller.left = null;
            }

            if (controller.right != null)
            {
                controller.right.gameObject.SetActive(false);
                controller.right = null;
            }

            for (int i = 0; i < leftChars.Length; i++)
            {
                if (leftChars[i].gameObject.name == "Briggs")
                {
                    controller.left = leftChars[i];
                    controller.left.gameObject.SetActive(true);
                    break;
                }
                else
                {
                    // Non-matching entries clear the slot, but the break on a match ends the loop,
                    // so the slot is null afterwards only when no character has that name.
                    controller.left = null;
                }
            }

            for (int i = 0; i < rightChars.Length; i++)
            {
                if (rightChars[i].gameObject.name == "Bron")
                {
                    controller.right = rightChars[i];
                    controller.right.gameObject.SetActive(true);
                    break;
                }
                else
                {
                    controller.right = null;
                }
            }

            // Only logs an error; any fighter that was not found stays null.
            if (controller.left == null || controller.right == null)
            {
                Debug.LogError("ONE OR MORE PVP FIGHTERS HASN'T BEEN SET!!!!!");
            }    
    }

    /// <summary>
    /// Hides every character in the given roster; no entry may be null.
    /// </summary>
    void DeactivateCharacters(Character[] characters)
    {
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On first run, with no saved list, seeds the unlocked names. Otherwise it scans saved entries
    /// for the "name:+" form and unlocks the characters that match.
    /// </summary>
    void LoadPurchasedCharacters()
    {
        string unlocked = PlayerPrefs.GetString("PURCHASED", string.Empty);

        if (unlocked == string.Empty)
        {
            for (int i = 0; i < leftChars.Length; i++)
            {
                if (i < 3)                              //first three are unlocked
                {

                    unlocked += leftChars[i].gameObject.name + "|";
                }
            }

            // With at least three left characters, the seed holds their first three GameObject
            // names followed by "Bron", each closed by a pipe.
            unlocked += "Bron|"; // add this character as unlocked too

            PlayerPrefs.SetString("PURCHASED", unlocked);
        }
        else 
        {

            string[] candidatesList = unlocked.Split('|');

            for (int i = 0; i < candidatesList.Length; i++)
            {
                // Each entry is split on a colon, and only two-part entries whose second part is
                // "+" count: "Ace:+" qualifies, while "Ace" and "Ace:-" do not.
                string[] currentCandiateArray = candidatesList[i].Split(':');
                if (currentCandiateArray.Length == 2 && currentCandiateArray[1] == "+")
                {
                    for (int j = 0; j < leftChars.Length; j++)
                    {
                        if (leftChars[j].gameObject.name == currentCandiateArray[0])
                        {
                            // The right character at the same index as the matched left one is
                            // unlocked too, so the two rosters are paired by position and
                            // rightChars must be at least as long as leftChars.
                            SetUnlocked(leftChars[j].name, true);
                            SetUnlocked(rightChars[j].name, true);
                        }
                    }
                }




            }
        }
    }
}
