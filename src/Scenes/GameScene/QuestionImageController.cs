/*
 * Shows the question picture. It places and scales the sprite renderer by question type, then
 * loads the image bytes from Resources into a new texture and sprite. The texture and sprite are
 * created at runtime, so the previous pair is destroyed on each Setup and again in OnDestroy.
 */
using System;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Model.Immutable;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.GameScene {
    public class QuestionImageController : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer _questionImage;

        private Sprite _questionSprite;

        /// <summary>
        /// In each of these vectors, x and y are used as the position and z as the uniform scale,
        /// not as depth.
        /// </summary>
        private readonly Vector3 _triangleGamePosition = new Vector3(0f, 1.735f, 0.92f);
        private readonly Vector3 _roundGamePosition = new Vector3(0f, 1.96f, 1.006f);
        private readonly Vector3 _rectGamePosition = new Vector3(0.006f, 1.86f, 0.92f);

        public void Setup(Question question)
        {
            if(_questionSprite != null) {
                Destroy(_questionSprite.texture);
                Destroy(_questionSprite);
            }

            Vector3 position = Vector3.zero;

            switch (question.Type)
            {
                case QuestionType.Overall:
                    position = _triangleGamePosition;
                    break;
                case QuestionType.Country:
                case QuestionType.Face:
                case QuestionType.Shadow:
                    position = _roundGamePosition;
                    break;
                case QuestionType.Logic:
                case QuestionType.Eyes:
                case QuestionType.Missing:
                    position = _rectGamePosition;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only x and y change; the renderer keeps its own z.
            _questionImage.GetComponent<Transform>().position = new Vector3(position.x, position.y,
                _questionImage.GetComponent<Transform>().position.z);
            _questionImage.GetComponent<Transform>().localScale = new Vector3(position.z, position.z, 1f);

            // Loads a TextAsset whose resource name ends in ".jpg" and throws if none exists.
            // LoadImage then decodes the bytes and resizes the 1×1 texture to the image's size.
            TextAsset textEntity = Resources.Load("questions/images/" + question.SpriteName + ".jpg") as TextAsset;
            Texture2D tex = new Texture2D(1, 1);
            if (textEntity  == null)
            {
                throw new SystemException("[QIC] Setup : no imge found 'questions/images/" + question.SpriteName + ".jpg for question (" + question + ")");
            }
            tex.LoadImage(textEntity.bytes);
            // The sprite covers the whole texture with a centred pivot.
            _questionSprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            _questionImage.sprite = _questionSprite;
        }

        public void OnDestroy()
        {
            if (_questionSprite != null) {
                Destroy(_questionSprite.texture);
            }
            Destroy(_questionSprite);
        }
    }
}
