/*
 * Turns an HTML fragment into an ordered list of display items. Runs of text and links become text
 * items, and each non-GIF image with a src becomes an image item. Analysis walks the parsed tree
 * depth-first and passes one pending text item by reference through AnalysisHtmlNode. Images and
 * container elements flush that item through DealWithTempItem first. Flushed text is cut by
 * SpltString into blocks sized from the current font size.
 */
using HtmlAgilityPack;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace CydaLin.Cherry.Phone.Helper
{
    public class HtmlAnalysisHelper
    {
        public static ObservableCollection<HtmlItem> Analysis(string content)
        {
            var htmlItems = new ObservableCollection<HtmlItem>();
            // Pending text shared by every recursive call through ref; it is null when nothing is
            // waiting.
            HtmlItem tempItem = null;
          
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(content);
            foreach (var node in doc.DocumentNode.ChildNodes)
            {
                AnalysisHtmlNode(node, htmlItems, ref tempItem);
            }

            // Flushes the text after the last image or container, which would otherwise be lost.
            DealWithTempItem(htmlItems, ref tempItem);

            return htmlItems;
        }

        /// <summary>
        /// Sentence-ending punctuation and quote marks; SpltString ends a block just after one of
        /// these characters.
        /// </summary>
        private static string endStr = "。。.?！!\"”;";

        /// <summary>
        /// Nodes that are not text, simple anchors, images or elements with children, such as an
        /// empty br, are ignored. Text gathered inside a container is not flushed when the
        /// container ends, so it joins the text of following siblings.
        /// </summary>
        static void AnalysisHtmlNode(HtmlNode node, ObservableCollection<HtmlItem> htmlItems,ref HtmlItem tempItem)
        {
            //如果是文字
            if (node.Name.Equals("#text") && !String.IsNullOrEmpty(node.InnerText))
            {
                if (tempItem == null)
                {
                    tempItem = new HtmlItem();
                }
                // Whitespace-only text is kept here; the TextItem setter removes newlines and
                // DealWithTempItem trims spaces.
                tempItem.TextItems.Add(new TextItem { Text = node.InnerText });
            }
            //如果节点中只有一个文本节点
            else if (node.Name.Equals("a") && node.ChildNodes.Count == 1
             && node.ChildNodes[0].Name.Equals("#text"))
            {
                #region a处理

                //如果节点没有文字，则跳过
                if (String.IsNullOrEmpty(node.InnerText))
                {
                    return;
                }

                // href wins over src; with neither, the text is kept with an empty Url. Anchors
                // with nested markup take the container branch instead.
                string url = String.Empty;
                if (node.Attributes["href"] != null)
                    url = node.Attributes["href"].Value;
                else if (node.Attributes["src"] != null)
                    url = node.Attributes["src"].Value;

                if (tempItem == null)
                {
                    tempItem = new HtmlItem();
                }
                tempItem.TextItems.Add(new TextItem { Url = url, Text = node.InnerText });

                #endregion
            }
            //图片节点
            else if (node.Name.Equals("img"))
            {
                #region img处理

                //url必须不为空

                if (node.Attributes["src"] == null)
                    return;

                //如果图片URL为空或Gif图片，则跳过
                if (String.IsNullOrEmpty(node.Attributes["src"].Value) || node.Attributes["src"].Value.ToLower().EndsWith(".gif"))
                    return;

                //如果之前的节点含有文本，则结束之前的节点
                DealWithTempItem(htmlItems, ref tempItem);

                //将此节点加入列表中
                htmlItems.Add(new HtmlItem { Url = node.Attributes["src"].Value, Type = HtmlItemType.ImgLable });

                #endregion
            }
            //如果含有子节点
            else if (node.ChildNodes != null && node.ChildNodes.Count > 0)
            {
                //先放入之前的文字
                DealWithTempItem(htmlItems, ref tempItem);
                //对子节点递归处理
                foreach (var child in node.ChildNodes)
                {
                    AnalysisHtmlNode(child, htmlItems, ref tempItem);
                }
            }
        }

        /// <summary>
        /// With font size 22, a Chinese character measures (22+8)*1.2 = 36 and any other character
        /// measures (22+8)*0.6 = 18.
        /// </summary>
        static double GetCharWidth(char c)
        {
            //汉字相比数字和字母来说比较宽
            if (ChineseHelper.IsCharChinese(c))
            {
                return (App.Settings.GetFontSize() + 8) * 1.2;
            }
            else
            {
                return (App.Settings.GetFontSize() + 8) * 0.6;
            }
        }

        static double GetStringLength(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return 0;
            }
            double ret = 0;
            foreach (var item in str)
            {
                ret += GetCharWidth(item);
            }
            return ret;
        }

        /// <summary>
        /// Returns the block count, which is at least 1. With font size 22, a row holds
        /// (int)(2048/54) = 37 characters and a block holds 37*432 = 15984 units. 1000 Chinese
        /// characters measure 36000, and 36000/15984 = 2.25, truncated to 2, plus 1 gives 3.
        /// </summary>
        static int GetStringPart(string text)
        {
            //计算每行容纳的字数
            int wordCountPerRow = (int)(2048 / ((App.Settings.GetFontSize() + 8) * 1.8));
            //每个段落可容纳的字数
            double partLength = wordCountPerRow * 432;

            double stringLen = GetStringLength(text);
            double stringPart = stringLen / partLength;

            int intPart = (int)stringPart;

            var ret = intPart + 1;

            return ret;
        }

        /// <summary>
        /// Always resets the pending item to null. A text item is not added as it is: its run texts
        /// are concatenated, space-trimmed and re-split, so link Urls are not carried over, and
        /// all-space text yields nothing. Items of other types are added unchanged.
        /// </summary>
        static void DealWithTempItem(ObservableCollection<HtmlItem> htmlItems, ref HtmlItem tempItem)
        {
            if (tempItem != null)
            {
                //如果是文本节点，且有非空白文本
                if (tempItem.Type == HtmlItemType.TextLable)
                {
                    string text = String.Empty;
                    for (int i = 0; i < tempItem.TextItems.Count; i++)
                    {
                        text += tempItem.TextItems[i].Text;
                    }

                    //如果含有非空白字符
                    text = text.Trim(' ');
                    if (!String.IsNullOrEmpty(text))
                    {
                        //切分为文本块
                        SpltString(htmlItems, text);
                    }
                }
                else
                {
                    htmlItems.Add(tempItem);
                }
                //重置temp
                tempItem = null;
            }


        }

        /// <summary>
        /// When more than one block is needed, the first cut is at Length / parts (1000 characters
        /// in 3 parts gives 333). The cut then moves back to just after the last end marker, and
        /// the remainder recurses with its part count recomputed.
        /// </summary>
        static void SpltString(ObservableCollection<HtmlItem> items,string text)
        {
            //将文字切分为前后两部分
            
            int stringPart = GetStringPart(text);

            if (stringPart > 1)
            {
                //切分字符位置
                int splitPos = text.Length / stringPart;
                //前面部分
                string str1 = text.Substring(0, splitPos);
                //后面部分
                string str2 = text.Substring(splitPos);

                //从尾部开始找到一个结束标记的位置
                int newPos = 0;
                // A marker at index 0 counts as no marker, so the plain cut is kept.
                for (int i = str1.Length - 1; i >= 0; i--)
                {
                    if (endStr.IndexOf(str1[i]) != -1)
                    {
                        newPos = i;
                        break;
                    }
                }

                //如果找到截断后的位置，则截断字符串
                if (newPos != 0)
                {
                    str1 = text.Substring(0, newPos + 1);
                    str2 = text.Substring(newPos + 1);
                }


                var tempItem1 = new HtmlItem();
                tempItem1.TextItems.Add(new TextItem { Text = str1 });
                items.Add(tempItem1);
                if (!String.IsNullOrEmpty(text.Trim(' ')))
                {
                    SpltString(items, str2);
                }
            }
            else
            {
                var tempItem = new HtmlItem();
                tempItem.TextItems.Add(new TextItem { Text = text });
                items.Add(tempItem);
            }
        }

        /// <summary>
        /// Removes all image items in place. Matches are collected first because removing from a
        /// collection during foreach throws.
        /// </summary>
        public static void HtmlItemImageFilter(ref ObservableCollection<HtmlItem> items)
        {
            var removeList = new List<HtmlItem>();
            foreach (HtmlItem item in items)
            {
                if (item.Type == HtmlItemType.ImgLable)
                {
                    removeList.Add(item);
                }
            }
            foreach (var item in removeList)
            {
                items.Remove(item);
            }
        }
    }
}
