namespace galrarel
{
    partial class Fadoszam
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelAdoszam = new System.Windows.Forms.Label();
            this.textAdoszam = new System.Windows.Forms.TextBox();
            this.labelCsopAdoszam = new System.Windows.Forms.Label();
            this.textCsopAdoszam = new System.Windows.Forms.TextBox();
            this.labelNev = new System.Windows.Forms.Label();
            this.textNev = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textEmail = new System.Windows.Forms.TextBox();
            this.labelSemail = new System.Windows.Forms.Label();
            this.textSemail = new System.Windows.Forms.TextBox();
            this.labelMegrendelo = new System.Windows.Forms.Label();
            this.textMegrendelo = new System.Windows.Forms.TextBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.textUser = new System.Windows.Forms.TextBox();
            this.labelJelszo = new System.Windows.Forms.Label();
            this.textJelszo = new System.Windows.Forms.TextBox();
            this.labelSignkey = new System.Windows.Forms.Label();
            this.textSignkey = new System.Windows.Forms.TextBox();
            this.labelExchangekey = new System.Windows.Forms.Label();
            this.textExchangekey = new System.Windows.Forms.TextBox();
            this.labelHiba = new System.Windows.Forms.Label();
            this.btXmlBeallitas = new System.Windows.Forms.Button();
            this.btMegse = new System.Windows.Forms.Button();
            this.btMentes = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelAdoszam);
            this.panel1.Controls.Add(this.textAdoszam);
            this.panel1.Controls.Add(this.labelCsopAdoszam);
            this.panel1.Controls.Add(this.textCsopAdoszam);
            this.panel1.Controls.Add(this.labelNev);
            this.panel1.Controls.Add(this.textNev);
            this.panel1.Controls.Add(this.labelEmail);
            this.panel1.Controls.Add(this.textEmail);
            this.panel1.Controls.Add(this.labelSemail);
            this.panel1.Controls.Add(this.textSemail);
            this.panel1.Controls.Add(this.labelMegrendelo);
            this.panel1.Controls.Add(this.textMegrendelo);
            this.panel1.Controls.Add(this.labelUser);
            this.panel1.Controls.Add(this.textUser);
            this.panel1.Controls.Add(this.labelJelszo);
            this.panel1.Controls.Add(this.textJelszo);
            this.panel1.Controls.Add(this.labelSignkey);
            this.panel1.Controls.Add(this.textSignkey);
            this.panel1.Controls.Add(this.labelExchangekey);
            this.panel1.Controls.Add(this.textExchangekey);
            this.panel1.Controls.Add(this.labelHiba);
            this.panel1.Controls.Add(this.btXmlBeallitas);
            this.panel1.Controls.Add(this.btMegse);
            this.panel1.Controls.Add(this.btMentes);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(584, 448);
            this.panel1.TabIndex = 0;
            // 
            // labelAdoszam
            // 
            this.labelAdoszam.Location = new System.Drawing.Point(20, 23);
            this.labelAdoszam.Name = "labelAdoszam";
            this.labelAdoszam.Size = new System.Drawing.Size(190, 20);
            this.labelAdoszam.TabIndex = 0;
            this.labelAdoszam.Text = "Adószám:";
            // 
            // textAdoszam
            // 
            this.textAdoszam.Location = new System.Drawing.Point(215, 20);
            this.textAdoszam.Name = "textAdoszam";
            this.textAdoszam.Size = new System.Drawing.Size(345, 23);
            this.textAdoszam.TabIndex = 1;
            // 
            // labelCsopAdoszam
            // 
            this.labelCsopAdoszam.Location = new System.Drawing.Point(20, 55);
            this.labelCsopAdoszam.Name = "labelCsopAdoszam";
            this.labelCsopAdoszam.Size = new System.Drawing.Size(190, 20);
            this.labelCsopAdoszam.TabIndex = 2;
            this.labelCsopAdoszam.Text = "Csoportos adószám:";
            // 
            // textCsopAdoszam
            // 
            this.textCsopAdoszam.Location = new System.Drawing.Point(215, 52);
            this.textCsopAdoszam.Name = "textCsopAdoszam";
            this.textCsopAdoszam.Size = new System.Drawing.Size(345, 23);
            this.textCsopAdoszam.TabIndex = 3;
            // 
            // labelNev
            // 
            this.labelNev.Location = new System.Drawing.Point(20, 87);
            this.labelNev.Name = "labelNev";
            this.labelNev.Size = new System.Drawing.Size(190, 20);
            this.labelNev.TabIndex = 4;
            this.labelNev.Text = "Adózó neve:";
            // 
            // textNev
            // 
            this.textNev.Location = new System.Drawing.Point(215, 84);
            this.textNev.Name = "textNev";
            this.textNev.Size = new System.Drawing.Size(345, 23);
            this.textNev.TabIndex = 5;
            // 
            // labelEmail
            // 
            this.labelEmail.Location = new System.Drawing.Point(20, 119);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(190, 20);
            this.labelEmail.TabIndex = 6;
            this.labelEmail.Text = "E-mail cím:";
            // 
            // textEmail
            // 
            this.textEmail.Location = new System.Drawing.Point(215, 116);
            this.textEmail.Name = "textEmail";
            this.textEmail.Size = new System.Drawing.Size(345, 23);
            this.textEmail.TabIndex = 7;
            // 
            // labelSemail
            // 
            this.labelSemail.Location = new System.Drawing.Point(20, 151);
            this.labelSemail.Name = "labelSemail";
            this.labelSemail.Size = new System.Drawing.Size(190, 20);
            this.labelSemail.TabIndex = 8;
            this.labelSemail.Text = "Support e-mail cím:";
            // 
            // textSemail
            // 
            this.textSemail.Location = new System.Drawing.Point(215, 148);
            this.textSemail.Name = "textSemail";
            this.textSemail.Size = new System.Drawing.Size(345, 23);
            this.textSemail.TabIndex = 9;
            // 
            // labelMegrendelo
            // 
            this.labelMegrendelo.Location = new System.Drawing.Point(20, 183);
            this.labelMegrendelo.Name = "labelMegrendelo";
            this.labelMegrendelo.Size = new System.Drawing.Size(190, 20);
            this.labelMegrendelo.TabIndex = 10;
            this.labelMegrendelo.Text = "Megrendelő:";
            // 
            // textMegrendelo
            // 
            this.textMegrendelo.Location = new System.Drawing.Point(215, 180);
            this.textMegrendelo.Name = "textMegrendelo";
            this.textMegrendelo.Size = new System.Drawing.Size(345, 23);
            this.textMegrendelo.TabIndex = 11;
            // 
            // labelUser
            // 
            this.labelUser.Location = new System.Drawing.Point(20, 215);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(190, 20);
            this.labelUser.TabIndex = 12;
            this.labelUser.Text = "Technikai felhasználó:";
            // 
            // textUser
            // 
            this.textUser.Location = new System.Drawing.Point(215, 212);
            this.textUser.Name = "textUser";
            this.textUser.Size = new System.Drawing.Size(345, 23);
            this.textUser.TabIndex = 13;
            // 
            // labelJelszo
            // 
            this.labelJelszo.Location = new System.Drawing.Point(20, 247);
            this.labelJelszo.Name = "labelJelszo";
            this.labelJelszo.Size = new System.Drawing.Size(190, 20);
            this.labelJelszo.TabIndex = 14;
            this.labelJelszo.Text = "Jelszó:";
            // 
            // textJelszo
            // 
            this.textJelszo.Location = new System.Drawing.Point(215, 244);
            this.textJelszo.Name = "textJelszo";
            this.textJelszo.PasswordChar = '*';
            this.textJelszo.Size = new System.Drawing.Size(345, 23);
            this.textJelszo.TabIndex = 15;
            // 
            // labelSignkey
            // 
            this.labelSignkey.Location = new System.Drawing.Point(20, 279);
            this.labelSignkey.Name = "labelSignkey";
            this.labelSignkey.Size = new System.Drawing.Size(190, 20);
            this.labelSignkey.TabIndex = 16;
            this.labelSignkey.Text = "XML aláírókulcs:";
            // 
            // textSignkey
            // 
            this.textSignkey.Location = new System.Drawing.Point(215, 276);
            this.textSignkey.Name = "textSignkey";
            this.textSignkey.Size = new System.Drawing.Size(345, 23);
            this.textSignkey.TabIndex = 17;
            // 
            // labelExchangekey
            // 
            this.labelExchangekey.Location = new System.Drawing.Point(20, 311);
            this.labelExchangekey.Name = "labelExchangekey";
            this.labelExchangekey.Size = new System.Drawing.Size(190, 20);
            this.labelExchangekey.TabIndex = 18;
            this.labelExchangekey.Text = "XML cserekulcs:";
            // 
            // textExchangekey
            // 
            this.textExchangekey.Location = new System.Drawing.Point(215, 308);
            this.textExchangekey.Name = "textExchangekey";
            this.textExchangekey.Size = new System.Drawing.Size(345, 23);
            this.textExchangekey.TabIndex = 19;
            // 
            // labelHiba
            // 
            this.labelHiba.ForeColor = System.Drawing.Color.Red;
            this.labelHiba.Location = new System.Drawing.Point(20, 348);
            this.labelHiba.Name = "labelHiba";
            this.labelHiba.Size = new System.Drawing.Size(540, 40);
            this.labelHiba.TabIndex = 20;
            // 
            // btMentes
            // 
            this.btMentes.Location = new System.Drawing.Point(20, 398);
            this.btMentes.Name = "btMentes";
            this.btMentes.Size = new System.Drawing.Size(120, 32);
            this.btMentes.TabIndex = 21;
            this.btMentes.Text = "Mentés";
            this.btMentes.UseVisualStyleBackColor = true;
            this.btMentes.Click += new System.EventHandler(this.btMentes_Click);
            // 
            // btXmlBeallitas
            // 
            this.btXmlBeallitas.Location = new System.Drawing.Point(160, 398);
            this.btXmlBeallitas.Name = "btXmlBeallitas";
            this.btXmlBeallitas.Size = new System.Drawing.Size(260, 32);
            this.btXmlBeallitas.TabIndex = 22;
            this.btXmlBeallitas.Text = "XML lekérdezések beállítása";
            this.btXmlBeallitas.UseVisualStyleBackColor = true;
            this.btXmlBeallitas.Click += new System.EventHandler(this.btXmlBeallitas_Click);
            // 
            // btMegse
            // 
            this.btMegse.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btMegse.Location = new System.Drawing.Point(440, 398);
            this.btMegse.Name = "btMegse";
            this.btMegse.Size = new System.Drawing.Size(120, 32);
            this.btMegse.TabIndex = 23;
            this.btMegse.Text = "Mégsem";
            this.btMegse.UseVisualStyleBackColor = true;
            this.btMegse.Click += new System.EventHandler(this.btMegse_Click);
            // 
            // Fadoszam
            // 
            this.AcceptButton = this.btMentes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btMegse;
            this.ClientSize = new System.Drawing.Size(584, 448);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Fadoszam";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NAV kapcsolódási adatok";
            this.Load += new System.EventHandler(this.Fadoszam_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelAdoszam;
        private System.Windows.Forms.TextBox textAdoszam;
        private System.Windows.Forms.Label labelCsopAdoszam;
        private System.Windows.Forms.TextBox textCsopAdoszam;
        private System.Windows.Forms.Label labelNev;
        private System.Windows.Forms.TextBox textNev;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.TextBox textEmail;
        private System.Windows.Forms.Label labelSemail;
        private System.Windows.Forms.TextBox textSemail;
        private System.Windows.Forms.Label labelMegrendelo;
        private System.Windows.Forms.TextBox textMegrendelo;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.TextBox textUser;
        private System.Windows.Forms.Label labelJelszo;
        private System.Windows.Forms.TextBox textJelszo;
        private System.Windows.Forms.Label labelSignkey;
        private System.Windows.Forms.TextBox textSignkey;
        private System.Windows.Forms.Label labelExchangekey;
        private System.Windows.Forms.TextBox textExchangekey;
        private System.Windows.Forms.Label labelHiba;
        private System.Windows.Forms.Button btMentes;
        private System.Windows.Forms.Button btXmlBeallitas;
        private System.Windows.Forms.Button btMegse;
    }
}
