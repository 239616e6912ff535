/*
 * Starts a Windows Forms app whose window puts the registry tree control beside a property grid
 * docked on the right. When a key is selected, the grid gets a new RegKeyProperties for it; when
 * the value selection changes, the grid gets one RegValueProperties per selected row. The
 * PropertyChanged event of each of these panes refreshes the grid. Before a new selection is
 * shown, the panes the grid held are disposed, so old panes stop listening.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BxPackerApi;

namespace BelviRio
{
    static class Program
    {
        /// <summary>
        /// Windows Forms controls and common dialogs need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(CreateMainForm(new BxRegistry(), new Project()));
        }

        /// <summary>
        /// The registry page beside a property grid that shows the selected key or values.
        /// </summary>
        internal static Form CreateMainForm(BxRegistry Registry, Project Project)
        {
            Form MainForm = new Form();
            MainForm.Text = "Registry";
            MainForm.Size = new Size(1000, 560);
            RegKeyTreeControl RegKeyTreeControl = new RegKeyTreeControl(Registry, Project);
            RegKeyTreeControl.Dock = DockStyle.Fill;
            PropertyGrid Grid = new PropertyGrid();
            Grid.Dock = DockStyle.Right;
            Grid.Width = 320;
            PropertyChangedEventHandler RefreshGrid = (sender, e) => Grid.Refresh();
            RegKeyTreeControl.OnRegKeySelected += (sender, e) =>
            {
                RegKeyProperties Properties = new RegKeyProperties(e.Node.Key);
                Properties.PropertyChanged += RefreshGrid;
                // DisposePanes reads Grid.SelectedObjects, so it must run before the new pane is
                // assigned; run afterwards, it would dispose the pane just shown.
                DisposePanes(Grid);
                Grid.SelectedObject = Properties;
            };
            RegKeyTreeControl.OnSelectedRegValuesChanged += (sender, e) =>
            {
                foreach (RegValueProperties Properties in e.SelectedValuesProperties)
                {
                    Properties.PropertyChanged += RefreshGrid;
                }
                DisposePanes(Grid);
                Grid.SelectedObjects = e.SelectedValuesProperties;
            };
            MainForm.Controls.Add(RegKeyTreeControl);
            MainForm.Controls.Add(Grid);
            return MainForm;
        }

        /// <summary>
        /// The panes that the grid shows listen to their key or values until they are disposed.
        /// </summary>
        private static void DisposePanes(PropertyGrid Grid)
        {
            foreach (IDisposable Pane in Grid.SelectedObjects.OfType<IDisposable>())
            {
                Pane.Dispose();
            }
        }
    }
}
