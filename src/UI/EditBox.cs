/*
 * A text field driven by key-down messages, with the key code carried in pt.X. In single-line
 * mode, typed keys edit m_text. In multi-line mode, AppendString feeds lines into a fixed array
 * that scrolls up and is drawn 20 pixels apart. Set must be called first: it sets the length
 * limit, which is 0 until then so every typed key is dropped, and it allocates the line array that
 * multi-line rendering needs. Render, AppendString and Clear take the same lock around the line
 * array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;

namespace Ixdaren.War.UI
{
    class EditBox : Control
    {
        #region Attributes
        private bool m_isReadonly;

        private bool m_isMultLine;
        private int m_maxInputCount;
        private int m_maxLineCount;
        private string m_text;
        private int m_iconFrame = 5;

        private object m_multTextLock;
        private int m_iconCounter;
        private string[] m_textList;
        #endregion

        #region Properties
        public string Text
        {
            get { return m_text; }
        }

        #endregion

        #region Construc
        public EditBox(GameEngine game, Point position, Size size)
            : base(game)
        {
            m_multTextLock = new object();

            Position = position;
            Size = size;
            m_text = string.Empty;
        }
        #endregion

        #region Control Implement
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            if (msg == OperatingMessage.KeyDown)
            {
                #region 可输入
                // A read-only box drops all keys. Shift and Enter are ignored, and Backspace
                // removes the last character, doing nothing on empty text.
                if (m_isReadonly)
                {
                    return;
                }
                #region shift
                if (pt.X == (int)Keys.ShiftKey)
                {
                    return;
                }
                #endregion
                #region backspace
                if (pt.X == (int)Keys.Back)
                {
                    if (m_text.Length > 0)
                    {
                        m_text = m_text.Substring(0, m_text.Length - 1);
                    }
                    return;
                }
                #endregion
                #region Enter
                if (pt.X == (int)Keys.Enter)
                {
                    return;
                }
                #endregion
                else
                {
                    // Keys past m_maxInputCount are dropped, so with a limit of 8 the text stops
                    // at 8 characters.
                    if (m_text.Length >= m_maxInputCount)
                    {
                        return;
                    }

                    char ch;
                    string str;
                    // Letter key codes match the upper-case character codes, so Keys.A (65)
                    // becomes 'A' and is stored as "a". Other codes are cast straight to a
                    // character, so Keys.D1 (49) adds '1'.
                    if (pt.X >= (int)Keys.A && pt.X <= (int)Keys.Z)
                    {
                        ch = (char)pt.X;
                        str = new string(ch, 1);

                        m_text += str.ToLower();
                    }
                    else
                    {
                        ch = (char)pt.X;

                        m_text += ch;
                    }
                }
                #endregion
            }
        }
        #endregion

        #region Render
        public override void Render()
        {
            // 渲染文字
            if (m_isMultLine)
            {
                lock (m_multTextLock)
                {
                    for (int i = 0; i < m_textList.Length; i++)
                    {
                        if (m_textList[i] != null)
                        {
                            m_game.Ddraw.DrawText(m_textList[i], Position.X + 2, Rect.Top + i * 20 + 2, Color.Black);
                        }
                    }
                }
            }
            else
            {
                m_game.Ddraw.DrawText(m_text, Position.X + 2, Position.Y + 2, Color.Black);
            }
        } 
        #endregion

        #region Public Method
        public void Set(bool isReadOnly, bool isMultLine, int maxInputCount, int maxLineCount)
        {
            m_isReadonly = isReadOnly;
            m_isMultLine = isMultLine;
            m_maxInputCount = maxInputCount;
            m_maxLineCount = maxLineCount;

            if (m_isMultLine)
            {
                m_textList = new string[m_maxLineCount];
            }
        }

        public void AppendString(string text)
        {
            if (m_isMultLine)
            {
                lock (m_multTextLock)
                {
                    // Scrolls by one line: each line moves up a slot, the first is dropped and
                    // text goes last, so [a, b, c] plus d gives [b, c, d]. In single-line mode,
                    // text replaces the content.
                    for (int i = 0; i < m_textList.Length - 1; i++)
                    {
                        m_textList[i] = m_textList[i + 1];
                    }

                    m_textList[m_textList.Length - 1] = text;
                }
            }
            else
            {
                m_text = text;
            }
        }

        /// <summary>
        /// Nulls every line or empties the text, depending on the mode chosen in Set.
        /// </summary>
        public void Clear()
        {
            if (m_isMultLine)
            {
                lock (m_multTextLock)
                {
                    for (int i = 0; i < m_textList.Length; i++)
                    {
                        m_textList[i] = null;
                    }
                }
            }
            else
            {
                m_text = string.Empty;
            }
        } 
        #endregion
    }
}
