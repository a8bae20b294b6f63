/*
 * Manages a fixed pool of 20 UI elements. Each CreateUIElement overload fills the slot at
 * next_element, counts it, and searches for the next free slot. Update ticks the live elements,
 * then SortUIElements recounts them and rebuilds sorter in ascending sort order, which Draw
 * follows. Destroy and DestroyType request fades, while DestroyAllInstant clears every slot and
 * resets the counters.
 */
using UnityEngine;

namespace Ralvelia
{
    public class UIManager
    {
        /// <summary>
        /// Draw-order bands: lower values come earlier in sorter and are drawn first.
        /// </summary>
        public const int SORT_LOW1 = 1000;
        public const int SORT_LOW2 = 1500;
        public const int SORT_LOW3 = 2000;
        public const int SORT_MEDIUM1 = 4000;
        public const int SORT_MEDIUM2 = 4500;
        public const int SORT_MEDIUM3 = 5000;
        public const int SORT_HIGH1 = 7000;
        public const int SORT_HIGH2 = 7500;
        public const int SORT_HIGH3 = 8000;

        public const int MAX_ELEMENTS = 20;
        /// <summary>
        /// Counts alive elements; SortUIElements recounts it from the alive flags.
        /// </summary>
        public int num_elements;
        /// <summary>
        /// The first dead slot, or -1 when the pool is counted full.
        /// </summary>
        public int next_element;

        /// <summary>
        /// Passed to every element's Create.
        /// </summary>
        public int index;

        public UIElement[] ui_element;
        /// <summary>
        /// Slot indices in draw order; only the first num_elements entries are used.
        /// </summary>
        public int[] sorter;
        public bool[] sort_used;

        private RGame game;

        public UIManager(RGame g)
        {
            game = g;

            ui_element = new UIElement[MAX_ELEMENTS];
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                ui_element[k] = new UIElement(game);
            }

            sorter = new int[MAX_ELEMENTS];
            sort_used = new bool[MAX_ELEMENTS];

        }

        public void Initialize(int idx)
        {
            index = idx;
        }

        /// <summary>
        /// Selection sort: each pass picks the alive, unused slot with the lowest sort, and ties go
        /// to the lower slot index because the test is strict. Example: slot 0 = 5000, slot 3 =
        /// 1000, slot 5 = 5000 gives sorter [3, 0, 5].
        /// </summary>
        public void SortUIElements()
        {
            num_elements = 0;

            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                if (ui_element[k].alive)
                {
                    num_elements++;
                }
                sort_used[k] = false;
            }
            // Refreshes next_element from the recount, because elements may have died since the
            // last creation.
            FindNextElement();

            int best;
            int ct;

            for (int k = 0; k < num_elements; k++)
            {
                best = -1;
                ct = 99999;

                for (int j = 0; j < MAX_ELEMENTS; j++)
                {
                    if (ui_element[j].alive && (ct > ui_element[j].sort) && !sort_used[j])
                    {
                        ct = ui_element[j].sort;
                        best = j;
                    }
                }
                if (best == -1)
                {
                    continue;
                }
                sorter[k] = best;
                sort_used[best] = true;
            }
        }

        /// <summary>
        /// Returns the slot index to pass to Destroy later, or -1 when the pool is full.
        /// </summary>
        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut)
        {
            if (num_elements < MAX_ELEMENTS)
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index);
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut, string s1)
        {
            if ((num_elements < MAX_ELEMENTS) && (next_element > -1))
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index, s1);
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut, string s1, string s2)
        {
            if (num_elements < MAX_ELEMENTS)
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index, s1, s2);
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut, string s1, string s2, string s3)
        {
            if (num_elements < MAX_ELEMENTS)
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index, s1, s2, s3);
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut, string s1, string s2, string s3, bool flash)
        {
            if (num_elements < MAX_ELEMENTS)
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index, s1, s2, s3);
                ui_element[next_element].flash = true;
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        /// <summary>
        /// Applies the counter after Create, so it overrides whatever Create set.
        /// </summary>
        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut, string s1, string s2, string s3, int c)
        {
            if (num_elements < MAX_ELEMENTS)
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index, s1, s2, s3);
                ui_element[next_element].counter1 = c;
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        public int CreateUIElement(UnityEngine.Vector2 pos, int sort, UIElementType ut, string s1, string s2, int c)
        {
            if (num_elements < MAX_ELEMENTS)
            {
                ui_element[next_element].Create(pos, next_element, sort, ut, index, s1, s2, c);
                num_elements++;
                int ret = next_element;
                FindNextElement();
                return ret;
            }
            return -1;
        }

        /// <summary>
        /// Picks the lowest dead slot and sets -1 when the count is at capacity.
        /// </summary>
        public void FindNextElement()
        {
            if (num_elements < MAX_ELEMENTS)
            {
                for (int k = 0; k < MAX_ELEMENTS; k++)
                {
                    if (!ui_element[k].alive)
                    {
                        next_element = k;
                        return;
                    }
                }
            }
            else
            {
                next_element = -1;
            }
        }

        /// <summary>
        /// Elements update before sorting, so any element that dies during its Update drops out of
        /// this frame's draw list.
        /// </summary>
        public void Update()
        {
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                if (ui_element[k].alive)
                {
                    ui_element[k].Update();
                }
            }
            SortUIElements();
        }

        public void Draw()
        {
            for (int k = 0; k < num_elements; k++)
            {
                ui_element[sorter[k]].Draw();
            }
        }

        /// <summary>
        /// Only requests a fade with FadeAndDie; alive is not cleared here.
        /// </summary>
        public void Destroy(int n)
        {
            if (ui_element[n].alive)
            {
                ui_element[n].FadeAndDie();
            }
        }

        /// <summary>
        /// Elements of type ACHIEVEMENT_ADD are left running.
        /// </summary>
        public void DestroyAll()
        {
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                if (ui_element[k].alive && (ui_element[k].type != UIElementType.ACHIEVEMENT_ADD))
                {
                    Destroy(k);
                }
            }
        }

        /// <summary>
        /// sorter is not cleared, but num_elements 0 leaves Draw with nothing to draw.
        /// </summary>
        public void DestroyAllInstant()
        {
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                ui_element[k].alive = false;
            }
            next_element = 0;
            num_elements = 0;
        }

        public void DestroyType(UIElementType ut)
        {
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                if ((ui_element[k].type == ut) && ui_element[k].alive)
                {
                    ui_element[k].FadeAndDie();
                }
            }
        }

        /// <summary>
        /// Unlike TypeAlive, this ignores elements already fading out.
        /// </summary>
        public bool TypeExists(UIElementType ut)
        {
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                if ((ui_element[k].type == ut) && ui_element[k].alive && !ui_element[k].fade_die)
                {
                    return true;
                }
            }
            return false;
        }

        public bool TypeAlive(UIElementType ut)
        {
            for (int k = 0; k < MAX_ELEMENTS; k++)
            {
                if ((ui_element[k].type == ut) && ui_element[k].alive)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
