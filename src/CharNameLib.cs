/*
 * Maps a scene object's name to a character name: "Cannon" maps to itself, "01" through "08" gain
 * a "_char" suffix, and any other name, null included, yields an empty string.
 */
using UnityEngine;

public class CharNameLib : MonoBehaviour 
{
    public string GetCharacterName(string objectName)
    {
        // Stays empty when no branch below matches, so "09" returns an empty string.
        string charName = string.Empty;

        if (objectName == "Cannon")
        {
            charName = "Cannon";
        }
        else if (objectName == "01")
        {
            charName = "01_char";
        }
        else if (objectName == "02")
        {
            charName = "02_char";
        }
        else if (objectName == "03")
        {
            charName = "03_char";
        }
        else if (objectName == "04")
        {
            charName = "04_char";
        }
        else if (objectName == "05")
        {
            charName = "05_char";
        }
        else if (objectName == "06")
        {
            charName = "06_char";
        }
        else if (objectName == "07")
        {
            charName = "07_char";
        }
        else if (objectName == "08")
        {
            charName = "08_char";
        }

        return charName;
    }
}
