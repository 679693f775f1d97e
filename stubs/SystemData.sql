-- Stand-in schema of the SystemData table that RSystemData reads (one row).
CREATE TABLE SystemData (
    SmtpUser TEXT,
    SmtpPass TEXT,
    SmtpServer TEXT,
    SMTPSender TEXT,
    SmtpAuth INTEGER,
    SMTPPort INTEGER,
    EnableTLS INTEGER
);
