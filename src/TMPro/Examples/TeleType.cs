/*
 * Reveals a string on a TextMeshPro component one character at a time. Afterwards it either tells
 * the opening-scene controller for the current level to continue, or destroys its own game object.
 * Awake clears the text and sets its layout, Start reads the level name from GameManager, and
 * triggerNextText assigns new text and starts the reveal coroutine.
 */
using UnityEngine;
using TMPro;
using System.Collections;

namespace TMPro.Examples
{

    public class TeleType : MonoBehaviour
    {
        private TMP_Text m_textMeshPro;
        public  bool isAOpeneningScene = true;
        private float timeBetweenCharacter = 0.85f;
        private string gameLevel = "1-1";

        string label01 = string.Empty;

        void Awake(){
  
            m_textMeshPro = GetComponent<TMP_Text>();
            m_textMeshPro.text = label01;
            m_textMeshPro.enableWordWrapping = true;
            m_textMeshPro.alignment = TextAlignmentOptions.Top;
        }

        void Start(){
            // Until Start has run, gameLevel keeps its default of "1-1".
            gameLevel = GameManager.instance.getCurrentLevel();
        }

        public void triggerNextText(string textToDisplay)
        {
  
            m_textMeshPro = GetComponent<TMP_Text>();
            m_textMeshPro.text = textToDisplay;
            m_textMeshPro.enableWordWrapping = true;
            m_textMeshPro.alignment = TextAlignmentOptions.Top;

            // The text is assigned before the coroutine starts, so the character count measured
            // there matches this string.
            StartCoroutine(displayText(textToDisplay));

        }

        IEnumerator displayText(string textToDisplay)
        {

            // Rebuilds the text info now, so characterCount reflects the text just assigned rather
            // than the previous frame's.
            m_textMeshPro.ForceMeshUpdate();

            int totalVisibleCharacters = m_textMeshPro.textInfo.characterCount; // Get # of Visible Character in text object
            int counter = 0;
            int visibleCount = 0;

            while (visibleCount < totalVisibleCharacters)
            {
                // Counter rises by one every 0.035 s, so for 10 characters visibleCount runs 0, 1,
                // … 10. The modulo never wraps, because the loop ends once the count reaches the
                // total.
                visibleCount = counter % (totalVisibleCharacters + 1);

                m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

                // Once the last character has been revealed, wait and reset the text.
                if (visibleCount >= totalVisibleCharacters)
                {
                    yield return new WaitForSeconds(timeBetweenCharacter);
                    m_textMeshPro.text = textToDisplay;
                    yield return new WaitForSeconds(timeBetweenCharacter);
                }

                counter += 1;

                yield return new WaitForSeconds(0.035f);
            }

            yield return new WaitForSeconds(0.35f);

            // A level name outside the five listed triggers nothing and leaves this object alive.
            if (isAOpeneningScene){

                if (gameLevel.Equals("1-1"))
                {
                    OpeningSceneControl.instance.startNextInstructionOrYield();
                }

                else if (gameLevel.Equals("2-1"))
                {
                    OpeningSceneWorldTwo.instance.startNextInstructionOrYield();
                }

                else if (gameLevel.Equals("3-1"))
                {
                    OpeningSceneWorldThree.instance.startNextInstructionOrYield();
                }

                else if (gameLevel.Equals("4-1"))
                {
                    OpeningSceneWorldFour.instance.startNextInstructionOrYield();
                }

                else if (gameLevel.Equals("5-1"))
                {
                    OpeningSceneWorldFive.instance.startNextInstructionOrYield();
                }
                
            }

            else{
                // destroying teletype when the text has been displayed
                Destroy(this.gameObject);
            }

        }

    }

}
