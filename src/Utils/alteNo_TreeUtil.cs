/*
 * Finds emoticon codes inside text and replaces them. The singleton's constructor reads every code
 * from EmoticonsManager.Instance.HsNameTable into a character trie made of TreeNode, NodeList and
 * Node, and maps each code to its HsIconTable entry in htSearchTree. A scan walks the input
 * through the trie one character at a time, backing up when a partial match fails.
 * ConvertStringToCharImgList produces single-character strings and Image[] entries, which
 * ConvertStringToObjList merges into runs of text between images; ConvertString produces one
 * string with the codes replaced. A code counts as matched only at a trie leaf, so a code that is
 * a prefix of a longer one is never matched by itself.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Alteno.Framework;
namespace Alteno.Utils
{
    public class TreeUtil
    {
        /// <summary>
        /// Singleton instance, created on first access to Instance.
        /// </summary>
        private static TreeUtil treeUtil = null;
        /// <summary>
        /// Maps each full code string to the HsIconTable value of its name key; when two names
        /// share a code, the first one read wins because of the ContainsKey check.
        /// </summary>
        private Hashtable htSearchTree = null;
        /// <summary>
        /// Root of the trie: it has a null Value, and its children hold the first characters of all
        /// codes.
        /// </summary>
        private TreeNode head = null;

        private TreeUtil()
        {
            // The head must exist before AddNode runs, because every insertion starts from it.
            head = CreateHead();
            htSearchTree = new Hashtable();
            string key;
            string[] value;
            int j;
            foreach (DictionaryEntry de in EmoticonsManager.Instance.HsNameTable)
            {               
                key = de.Key as string;
                value = de.Value as string[];
                // Each name key can list several codes, and every one is inserted into the trie
                // and mapped to the same icon value.
                for (j = 0; j < value.Length; j++)
                {
                    AddNode(value[j]);

                    if (!htSearchTree.ContainsKey(value[j]))
                        htSearchTree.Add(value[j], EmoticonsManager.Instance.HsIconTable[key]);
                }
            }
        }
        public void Initialize()
        {
        }
        public static TreeUtil Instance
        {
            get
            {
                if (treeUtil == null)
                    treeUtil = new TreeUtil();
                return treeUtil;
            }
        }
        public ArrayList ConvertStringToObjList(string src)
        {
            /*converts the src string to a list containing Images and strings as 
             * distinct elements of the list, and returns the list. 
             */

            ArrayList charImgList = ConvertStringToCharImgList(src);
            ArrayList resultList = new ArrayList();
            string tempStr = "";

            for (int i = 0; i < charImgList.Count; i++)
            {
                // Only strings and Image[] entries are added by ConvertStringToCharImgList, so
                // consecutive one-character strings are joined here until an image splits them.
                if (charImgList[i] is string || charImgList[i] is char)
                    tempStr += (string)charImgList[i];
                else if (charImgList[i] is Image[])
                {
                    /*when encountering an Image, if we have previously encountered any string
                     * we first add it to the list then the Image. 
                     */
                    if (tempStr != "")
                    {
                        resultList.Add(tempStr);
                        tempStr = "";
                    }
                    resultList.Add(charImgList[i]);
                }
            }
            // Text after the last image is flushed here; e.g. "hi :-) yo" with code ":-)" gives
            // ["hi ", Image[], " yo"].
            if (tempStr != "")
                resultList.Add(tempStr);
            return resultList;
        }
        private ArrayList ConvertStringToCharImgList(string src)
        {
            char[] strCharArray = src.ToCharArray();
            // temp is the current trie position, start is the index of the next source character
            // not yet emitted, stepSize is the length of the partial match, and lastPos is where
            // that match began.
            TreeNode temp = head;
            int start = 0;
            int stepSize = 0;
            int lastPos = 0;
            string tempStr = "";
            ArrayList charImgList = new ArrayList();
            bool lastWasEmoti = true;

            for (int i = 0; i < strCharArray.Length; i++)
            {
                if (i == 45)
                    Console.WriteLine(src.Substring(0, 45));
                string value = "" + strCharArray[i];
                temp = FindValueInSubNodeList(temp, value);

                if (temp != null)
                {
                    // A leaf ends a full code, so its Image[] is emitted and the scan starts again
                    // at the head, with start moved past the whole code.
                    if (IsTerminal(temp))
                    {
                        stepSize++;
                        tempStr = tempStr + value;
                        Image[] img = (Image[])htSearchTree[tempStr];
                        charImgList.Add(img);
                        temp = head;
                        tempStr = "";
                        start = start + stepSize;
                        stepSize = 0;
                        lastWasEmoti = true;
                    }
                    else
                    {
                        // lastPos records only the first character of a new partial match, which
                        // is where a failed match resumes.
                        if (lastWasEmoti)
                            lastPos = i;
                        lastWasEmoti = false;
                        tempStr = tempStr + value;
                        stepSize++;
                    }
                }
                else
                {
                    // No partial match was in progress, so this character begins no code and is
                    // emitted as text.
                    if (lastWasEmoti)
                    {
                        lastPos = i;
                        charImgList.Add(src.Substring(start, 1));
                        start++;
                        stepSize = 0;
                        lastWasEmoti = true;
                    }
                    else
                    {
                        charImgList.Add(src.Substring(start, 1));
                        start++;
                        stepSize = 0;
                        lastWasEmoti = true;
                        // A partial match failed. Its first character is emitted, and scanning
                        // resumes one past it. For example, with the code ":-)" and input ":-x",
                        // ':' is emitted, i is reset to 0, and the loop's i++ restarts matching at
                        // '-'.
                        i = lastPos;
                    }
                    tempStr = "";
                    temp = head;
                }
            }
            // The input ended in the middle of a code, so the partly matched characters are kept
            // as text.
            if (tempStr.Length > 0)
                charImgList.Add(tempStr);

            return charImgList;
        }
        /// <summary>
        /// Same scan as ConvertStringToCharImgList, but it builds one string, putting each matched
        /// code's mapped value in place of the code.
        /// </summary>
        public string ConvertString(string src)
        {
            char[] strCharArray = src.ToCharArray();
            TreeNode temp = head;
            int start = 0;
            int appendThreshold = 0;//shows the number of chars that should be copied from input string
            int stepSize = 0; /*showing the length of emoticon string,
                            * searching for which is crrently lopking,
                            * and also the length of the 
                            * last piece of valid string
                            * until a emoticon was found.
                            * (or the end of input string
                            * in the case that no emoticon is found*/
            int lastPos = 0;//showing the last position we jumped back in the string while searching
            string tempStr = "";//the string that holds the current emoticon while searching input string
            bool lastWasEmoti = true;//shows if no partial emoticon is being matched

            StringBuilder resultStr = new StringBuilder();

            for (int i = 0; i < strCharArray.Length; i++)
            {
                if (i == 45)
                    Console.WriteLine(src.Substring(0, 45));
                string value = "" + strCharArray[i];
                temp = FindValueInSubNodeList(temp, value);

                if (temp != null)
                {
                    if (IsTerminal(temp))
                    {
                        stepSize++;
                        tempStr += value;//add last char of emoticon to tmpStr, we are ending the emoticon now
                        string appendStr = src.Substring(start, appendThreshold);//get the valid string until found emoticon
                        // When the stored value is not a string, such as the Image[] that
                        // ConvertStringToCharImgList reads, the code text itself is appended.
                        string img = htSearchTree[tempStr] as string ?? tempStr;//get the emoticon value, or keep the code text
                        resultStr.Append(appendStr).Append(img);
                        temp = head;
                        tempStr = "";
                        start += stepSize;//move start forward
                        appendThreshold = 0;
                        stepSize = 0;
                        lastWasEmoti = true;//last char was emoticon, future emoticons start from here
                    }
                    else
                    {
                        if (lastWasEmoti)
                            lastPos = i;//valid string
                        lastWasEmoti = false;//last char was not emoticon
                        tempStr += value;//append it to tempStr, until reaching the end of emoticon
                        stepSize++;
                    }
                }
                else
                {
                    if (lastWasEmoti)//last was valid
                    {
                        lastPos = i;
                        resultStr.Append(src.Substring(start, 1));//append first char of the string
                        start++;
                        appendThreshold = 0;
                        stepSize = 0;
                        lastWasEmoti = true;//still this char is valid, next possible emoticon starts here
                    }
                    else
                    {
                        /*append one character of src and search again
                         * from where the partial emoticon began */
                        resultStr.Append(src.Substring(start, 1));
                        start = start + 1;
                        appendThreshold = 0;
                        stepSize = 0;
                        lastWasEmoti = true;
                        // Resets to the start of the failed partial match; the loop's i++ then
                        // moves one past it, matching the start++ above.
                        i = lastPos;//start from where we had emoticon
                    }
                    tempStr = "";
                    temp = head;
                }
            }
            // A code cut off by the end of the input stays in the output as plain text.
            if (tempStr.Length > 0)
                resultStr.Append(tempStr);
            resultStr.Append(src.Substring(start, appendThreshold));
            return resultStr.ToString();
        }
        //---------------------------------------TEST CODE----------------------------
        public void PrintTree() { PrintTree(head, 0); }
        /// <summary>
        /// Linear search of tn's children for the one whose Value equals the single-character
        /// string s; returns null for a leaf or when no child matches.
        /// </summary>
        private TreeNode FindValueInSubNodeList(TreeNode tn, string s)
        {
            NodeList subList = tn.SubNodeList;
            if (subList != null)
            {
                Node tempNode = subList.Head;
                if (tempNode == null)
                    return null;
                if (tempNode.Value == null)
                    return null;
                do
                {
                    if (s.Equals(tempNode.Value.Value))
                        return tempNode.Value;
                    tempNode = tempNode.Next;
                } while (tempNode != null);
            }
            return null;
        }
        private bool IsTerminal(TreeNode tn)
        {
            // Terminal means the node has no children, so a node that ends one code but also
            // begins a longer code is not terminal.
            if (tn.SubNodeList == null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Depth-first print: each node's level and value, then its children in list order; the
        /// head prints with a null value at level 0.
        /// </summary>
        private void PrintTree(TreeNode temp, int level)
        {
            if (temp == null)
                return;
            Console.Write("level : " + level);
            Console.WriteLine(" value = " + temp.Value);
            NodeList subList = temp.SubNodeList;
            if (subList != null)
            {
                Node tempNode = subList.Head;
                do
                {
                    PrintTree(tempNode.Value, level + 1);
                    tempNode = tempNode.Next;
                } while (tempNode != null);
            }
        }
        /// <summary>
        /// Walks the trie from the head, reusing an existing child for each character and creating
        /// one where none exists. Inserting a code that is already there adds nothing, and an empty
        /// string leaves the trie unchanged.
        /// </summary>
        private void AddNode(string s)
        {
            string a = s;
            TreeNode temp = head;
            char[] c = a.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                NodeList subList = temp.SubNodeList;
                if (subList != null)
                {
                    Node node = FindNodeInNodeList(subList, "" + c[i]);
                    if (node != null)
                        temp = node.Value;
                    else
                    {//node is null then, not found in list
                        node = new Node();
                        node.Value = new TreeNode("" + c[i], null, temp);
                        // A new child is linked after the current tail in both directions, and
                        // then becomes the tail.
                        subList.Tail.Next = node;
                        node.Pre = subList.Tail;
                        subList.Tail = subList.Tail.Next;
                        temp = node.Value;
                    }
                }
                else
                {//no child
                    //add right now
                    subList = new NodeList();
                    Node node = new Node();
                    node.Value = new TreeNode("" + c[i], null, temp);
                    node.Next = null;
                    node.Pre = null;
                    subList.Head = node;
                    subList.Tail = node;
                    temp.SubNodeList = subList;
                    temp = node.Value;
                }
            }
        }
        private TreeNode CreateHead()
        {
            TreeNode result = new TreeNode();
            result.FatherNode = null;
            result.Value = null;
            result.SubNodeList = null;
            return result;
        }
        /// <summary>
        /// Assumes nl has at least one Node, which holds for any list AddNode has created; returns
        /// null if no child's value equals s.
        /// </summary>
        private Node FindNodeInNodeList(NodeList nl, string s)
        {
            Node node = nl.Head;
            do
            {
                if (node.Value.Value.Equals(s))
                    return node;
                node = node.Next;
            } while (node != null);
            return null;
        }
    }
    /// <summary>
    /// A trie node. Value is one character as a string (null for the head), SubNodeList is its
    /// children (null for a leaf), and FatherNode points back to its parent.
    /// </summary>
    public class TreeNode
    {
        private string value;
        private NodeList subNodeList;
        private TreeNode fatherNode;
        public TreeNode()
        {
        }
        public TreeNode(string v, NodeList nl, TreeNode fn)
        {
            Value = v;
            SubNodeList = nl;
            FatherNode = fn;
        }
        public TreeNode FatherNode
        {
            get
            {
                return this.fatherNode;
            }
            set
            {
                this.fatherNode = value;
            }
        }
        public NodeList SubNodeList
        {
            get
            {
                return this.subNodeList;
            }
            set
            {
                this.subNodeList = value;
            }
        }
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }
    /// <summary>
    /// Doubly linked list of a trie node's children, with Head and Tail kept by AddNode.
    /// </summary>
    public class NodeList
    {
        private Node head;
        private Node tail;
        public Node Head
        {
            get
            {
                return this.head;
            }
            set
            {
                this.head = value;
            }
        }
        public Node Tail
        {
            get
            {
                return this.tail;
            }
            set
            {
                this.tail = value;
            }
        }
        public NodeList()
        {
        }
    }
    /// <summary>
    /// One entry in a NodeList: it holds a child TreeNode in Value, with Next and Pre as the
    /// neighbouring entries.
    /// </summary>
    public class Node
    {
        private TreeNode value;
        private Node next;
        private Node pre;
        public TreeNode Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
        public Node Next
        {
            get
            {
                return this.next;
            }
            set
            {
                this.next = value;
            }
        }
        public Node Pre
        {
            get
            {
                return this.pre;
            }
            set
            {
                this.pre = value;
            }
        }
        public Node()
        {
        }
    }
    /// <summary>
    /// Holds a single TreeNode reference in CurNode.
    /// </summary>
    public class CurrentNode
    {
        private TreeNode curNode;
        public TreeNode CurNode
        {
            get
            {
                return curNode;
            }
            set
            {
                this.curNode = value;
            }
        }
        public CurrentNode()
        {
        }
    }
}
