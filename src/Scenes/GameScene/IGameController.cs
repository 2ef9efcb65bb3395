/*
 * Lets HintController read and change the scene's slot-to-tile pairings without depending on
 * GameSceneController.
 */
using System.Collections.Generic;

namespace Branovia.FindCommon.Scenes.GameScene {
    public interface IGameController {
        Dictionary<AnswerLetter, RandomLetter> BoundedLetters { get; }
        void AddAnswerLetter(AnswerLetter answerLetter, RandomLetter randomLetter);
        void RemoveAnswerLetter(AnswerLetter answerLetter);
    }
}
