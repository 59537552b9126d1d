using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DDTank
{
    /// <summary>
    /// Corpo escuro da janela sem borda: desenha o titulo e arrasta o form com o botao esquerdo.
    /// </summary>
    public class UIForm : Panel
    {
        private Point _dragStart;

        public UIForm()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.FromArgb(28, 28, 30);
            this.ForeColor = Color.Gainsboro;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(0, 0, this.Width, 40), this.ForeColor);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                this._dragStart = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Form form = this.FindForm();
            if (e.Button == MouseButtons.Left && form != null)
                form.Location = new Point(form.Left + e.X - this._dragStart.X, form.Top + e.Y - this._dragStart.Y);
        }
    }

    /// <summary>
    /// Botao escuro e plano; RoundRadius e o raio dos cantos em pixels (0 = cantos retos).
    /// </summary>
    public class UIButton : Button
    {
        private int _roundRadius;

        public UIButton()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderColor = Color.FromArgb(70, 70, 74);
            this.BackColor = Color.FromArgb(45, 45, 48);
            this.ForeColor = Color.Gainsboro;
        }

        public int RoundRadius
        {
            get => this._roundRadius;
            set { this._roundRadius = value; this.UpdateRegion(); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.UpdateRegion();
        }

        private void UpdateRegion()
        {
            if (this._roundRadius <= 0)
            {
                this.Region = null;
                return;
            }
            int d = this._roundRadius * 2;
            var path = new GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(this.Width - d, 0, d, d, 270, 90);
            path.AddArc(this.Width - d, this.Height - d, d, d, 0, 90);
            path.AddArc(0, this.Height - d, d, d, 90, 90);
            path.CloseFigure();
            this.Region = new Region(path);
        }
    }

    /// <summary>
    /// Lista escura de escolha (sem caixa de edicao): o usuario escolhe, nao digita.
    /// </summary>
    public class UIComboBox : ComboBox
    {
        public UIComboBox()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FlatStyle = FlatStyle.Flat;
            this.ForeColor = Color.Gainsboro;
        }
    }

    /// <summary>
    /// Botao de minimizar ou fechar o form que o contem.
    /// </summary>
    public class UIControlButton : Control
    {
        public enum Style
        {
            Minimize,
            Close
        }

        public UIControlButton()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.ForeColor = Color.Gainsboro;
            this.Cursor = Cursors.Hand;
        }

        public Style ControlStyle { get; set; }

        protected override Size DefaultSize => new Size(18, 18);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(this.ForeColor, 2))
            {
                int m = 4, w = this.Width - m, h = this.Height - m;
                if (this.ControlStyle == Style.Close)
                {
                    e.Graphics.DrawLine(pen, m, m, w, h);
                    e.Graphics.DrawLine(pen, w, m, m, h);
                }
                else
                    e.Graphics.DrawLine(pen, m, h, w, h);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Form form = this.FindForm();
            if (form == null)
                return;
            if (this.ControlStyle == Style.Close)
                form.Close();
            else
                form.WindowState = FormWindowState.Minimized;
        }
    }

    /// <summary>
    /// Barra de progresso: ShowProgressValue escreve a porcentagem, ShowProgressLines risca a parte cheia.
    /// </summary>
    public class UIProgressBar : Control
    {
        private int _value;

        public UIProgressBar()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.ForeColor = Color.Gainsboro;
        }

        public int Maximum { get; set; } = 100;

        public int Value
        {
            get => this._value;
            set { this._value = value; this.Invalidate(); }
        }

        public bool ShowProgressValue { get; set; }

        public bool ShowProgressLines { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var bounds = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            int filled = this.Maximum > 0 ? bounds.Width * this._value / this.Maximum : 0;
            using (var fill = new SolidBrush(Color.FromArgb(0, 122, 204)))
                e.Graphics.FillRectangle(fill, 0, 0, filled, bounds.Height);
            if (this.ShowProgressLines)
                using (var pen = new Pen(Color.FromArgb(60, Color.White)))
                    for (int x = 8; x < filled; x += 8)
                        e.Graphics.DrawLine(pen, x, 0, x, bounds.Height);
            using (var border = new Pen(Color.FromArgb(70, 70, 74)))
                e.Graphics.DrawRectangle(border, bounds);
            if (this.ShowProgressValue && this.Maximum > 0)
                TextRenderer.DrawText(e.Graphics, this._value * 100 / this.Maximum + "%", this.Font, bounds, this.ForeColor);
        }
    }
}
