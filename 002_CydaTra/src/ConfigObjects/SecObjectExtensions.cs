/*
 * Walks a tree of security objects depth-first with an explicit stack, starting at a given root.
 * One method collects every channel id found below the root; the other collects every descendant
 * object.
 */
using System;
using System.Collections.Generic;

namespace CydaTra.ConfigObjects
{
    public static class SecObjectExtensions
    {
        public static List<Guid> GetChildChannels(this XmlSecObjectInfo secObject)
        {
            var res = new List<Guid>();
            var stack = new Stack<XmlSecObjectInfo>();
            stack.Push(secObject);
            // The structure must be acyclic, or the stack never empties and the loop never ends.
            while (stack.Count>0)
            {
                var obj = stack.Pop();
                foreach(var renderObj in obj.ChildSecObjects)
                {
                    stack.Push(renderObj);
                }
                // Each popped node adds its own direct channels, so the root's channels are
                // included, and a channel listed under two nodes appears twice.
                res.AddRange(obj.ChildChannels);
            }
            return res;
        }

        public static List<XmlSecObjectInfo> GetChildSecObjects(this XmlSecObjectInfo secObject)
        {
            var res = new List<XmlSecObjectInfo>();
            var stack = new Stack<XmlSecObjectInfo>();
            stack.Push(secObject);
            while (stack.Count > 0)
            {
                var obj = stack.Pop();
                foreach (var childObj in obj.ChildSecObjects)
                {
                    stack.Push(childObj);
                }
                // Adds the popped node's children rather than the node itself, so the root is left
                // out of the result.
                res.AddRange(obj.ChildSecObjects);
            }
            return res;
        }
    }
}
