/*
 * Copies a Syncfusion diagram Model into the destination model given at construction: model
 * settings, layer names and bounds first, then the node tree depth first. Each node is rebuilt by
 * reflection as the nearest Syncfusion diagram type in its class chain that has a copy
 * constructor. A node that cannot be rebuilt is skipped along with its subtree and logged for
 * GetErrors.
 */
using System;

using Syncfusion.Windows.Forms.Diagram;
using System.Reflection;

using System.IO;

namespace RallaVik.Graphics
{
    public class EddExtractor
    {
        private readonly Model destinationModel;
        private readonly StringWriter errors;

        public EddExtractor(Model model)
        {
            destinationModel = model;
            errors = new StringWriter();
        }

        /// <summary>
        /// Layers are recreated by name only. CopyNodes clears the destination's existing children
        /// before appending the copies.
        /// </summary>
        public void Extract(Model model)
        {
            destinationModel.Name = model.Name;
            destinationModel.BoundaryConstraintsEnabled = model.BoundaryConstraintsEnabled;
            destinationModel.MeasurementScale = model.MeasurementScale;
            destinationModel.MeasurementUnits = model.MeasurementUnits;
            destinationModel.LocalTransform = model.LocalTransform;
            foreach (Layer layer in model.Layers)
            {
                destinationModel.Layers.Add(layer.Name);
            }
            destinationModel.Bounds = model.Bounds;

            CopyNodes(model, destinationModel);
        }

        public string GetErrors()
        {
            return errors.ToString();
        }


        private void CopyNodes(ICompositeNode source, ICompositeNode destination)
        {
            destination.RemoveAllChildren();
            for (int i = 0; i < source.ChildCount; i++)
            {
                INode node = source.GetChild(i);
                CopyNode(node, destination);
            }
        }

        private void CopyNode(INode node, ICompositeNode destination)
        {
            INode newNode = SyncfusionPartialClone(node);
            if (newNode != null)
            {
                destination.AppendChild(newNode);
                ICompositeNode composite = node as ICompositeNode;
                ICompositeNode newComposite = newNode as ICompositeNode;
                if (composite != null && newComposite != null)
                {
                    CopyNodes(composite, newComposite);
                }
            }
        }

        /// <summary>
        /// Walks up from the node's runtime type until a match is found or System.Object is
        /// reached, whose null BaseType signals failure. For example, a class from another
        /// namespace that derives from a Syncfusion node type with such a constructor is copied as
        /// that Syncfusion type.
        /// </summary>
        private INode SyncfusionPartialClone(INode node)
        {
            Type type = node.GetType();
            while (!IsSyncfusionWithCopyConstructor(type) && type.BaseType != null)
            {
                type = type.BaseType;
            }
            if (type.BaseType != null)
            {
                INode newNode = (INode)Activator.CreateInstance(type, new object[] { node });
                System.Diagnostics.Trace.WriteLine("Cloned " + node.GetType().Name + " to create a " + type.FullName);
                return newNode;
            }
            else
            {
                errors.WriteLine("Failed to copy node {0} ({1}) over.", node.FullName, node.GetType().Name);
            }
            return null;
        }

        private bool IsSyncfusionWithCopyConstructor(Type type)
        {
            if (type.Namespace.StartsWith("Syncfusion.Windows.Forms.Diagram"))
            {
                // Looks for a public constructor whose single parameter is exactly this type.
                ConstructorInfo info = type.GetConstructor(new Type[] { type });
                return (info != null);
            }
            return false;
        }
    }
}
